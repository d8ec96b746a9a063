/*
 * Creates the SDK object and fills, in code, the values its components would otherwise get in the
 * inspector: the Android app id on RateMe, three purchasable products and three leaderboards.
 */
using FenneRa;
using FenneRa.Iap;
using FenneRa.Progress;

namespace Example
{
    /// <summary>
    /// The SDK object with its inspector values: store ids, products and leaderboards.
    /// </summary>
    public static class Sdk
    {
        public static FenneRaInstance Create()
        {
            var sdk = Build.Object("FenneRa").AddComponent<FenneRaInstance>();
            sdk.GetComponent<FenneRa.Rating.RateMe>().androidAppId = "example.arena.ships";
            // remove_ads is the only non-consumable product and has amount 0; the two coin
            // products give 500 and 1500.
            sdk.GetComponent<Purchaser>().products = new[] {
                new SGProduct { id = "remove_ads", amount = 0, nonConsumable = true },
                new SGProduct { id = "coins_500", amount = 500 },
                new SGProduct { id = "coins_1500", amount = 1500 }
            };
            sdk.GetComponent<ProgressManager>().leaderboards = new[] {
                Board("Highscore", "board_highscore"), Board("Kills", "board_kills"), Board("Time", "board_time")
            };
            return sdk;
        }

        static SGLeaderboard Board(string name, string androidId)
        {
            var board = new SGLeaderboard { name = name };
            // Only name is set in the initializer; androidId is assigned by name through
            // Build.Set.
            Build.Set(board, "androidId", androidId);
            return board;
        }
    }
}
