/*
 * Two modes telling whether a message requires a listener or not.
 */
using UnityEngine;

namespace Core
{
    public enum MessengerMode {
		DONT_REQUIRE_LISTENER,
		REQUIRE_LISTENER,
	}
}
