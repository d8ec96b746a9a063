/*
 * Each frame it asks the subclass for a ship; if there is one, it faces it at 90°, registers it
 * with the environment and lets the subclass adjust it. It then places the ship clear of
 * obstacles, makes it visible and enables its birth blinking.
 */
using UnityEngine;
using Core;
using Core.Math;

namespace Game.Ships {

public abstract class ShipSpawner : BaseGameEntity {
	[Tooltip("Layers to check for collision when a new ship is spawned.")]
	public LayerMask obstaclesLayers;
    [Tooltip("Used to spawn a new ship at least crowded posigion.")]
    public LayerMask shipLayers;

    protected abstract Ship GetShipToSpawn();
    protected abstract void PostProcessSpawnedShip(Ship ship);
    protected abstract Vector3 GetNewShipPosition();

    private void Update() {
        Ship ship = GetShipToSpawn();
        if (ship != null) {
            SpawnShip(ship);
        }
    }

    private void SpawnShip(Ship ship) {
		ship.orientation = 90;

        // friend class
		Environment.main.RegisterNewShip(ship);

        // friend method
		PostProcessSpawnedShip(ship);
		LocateShipOnLevel(ship);
        ship.MakeVisible();
        
        ship.birthState.enabled = true;
    }

	private void LocateShipOnLevel(Ship ship) {
		ship.position = GetNewShipPosition();

		// an obstacle bumps onto a newly created ship
		Bounds bounds = ship.boundingBox;
		// Retries until the box around the ship and weapon overlaps nothing in obstaclesLayers.
		// There is no retry limit, so GetNewShipPosition must eventually return a free spot.
		while (Physics2D.OverlapBox(bounds.center, bounds.size, 0, obstaclesLayers) != null) {
			ship.position = GetNewShipPosition();
			bounds = ship.boundingBox;
		}
	}
}

}
