/*
 * Builds a rider spawner over a two-entry set config and checks which set each spawned bot or
 * player rider wears, and how the equipment sprites and colours follow from it. It also checks
 * that the skins store takes coins only when the player can pay, how the fish-eye scroll view
 * clamps and reports its selection, and, on a loaded level, where the tail line's points lie and
 * what effect a ruined ship leaves. Every test starts from Host.Reset, so no engine state carries
 * over between tests.
 */
using System.Collections.Generic;
using System.IO;
using Core.Math;
using Core.Security;
using Game;
using Game.Profiles;
using Game.Ships;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Riders' sets, the skins purchase, the store's scroll view, the tail line, the death effect.
    /// </summary>
    public class RiderTests
    {
        /// <summary>
        /// Hull adds no members; the tests use it so that a Ship component can be added to a bare
        /// GameObject.
        /// </summary>
        class Hull : Ship { }

        static readonly Color red = new Color32(255, 0, 0, 255);

        /// <summary>
        /// Entry 0 is the basic set, entry 1 the only predefined one; 8 NPCs allow 2 predefined.
        /// </summary>
        static RiderSpawerAndUpdater Spawner()
        {
            Host.Reset();
            Example.RiderAssets.Register();
            // Deleting the saved skins file makes GetSkinsStates start out null, which the player
            // and store tests assert before they save anything.
            File.Delete(Path.Combine(Application.persistentDataPath, "skins.dat"));
            new GameObject("Config").AddComponent<Config>().maxNpcEnemiesOnLevel = 8;
            var data = ScriptableObject.CreateInstance<RiderScriptableObject>();
            data.listSetProfile.Add(new Equipment.SetProfile());
            // The four indices are all different (4, 5, 6, 7), so a tuple assertion shows whether
            // any one field was copied into the wrong place.
            data.listSetProfile.Add(new Equipment.SetProfile {
                nameSetProfile = Equipment.NameSetProfile.WARRIOR, weaponIndex = 4, garmentIndex = 5,
                tattoIndex = 6, colourIndex = 7, color = red
            });
            var spawner = new GameObject("Riders").AddComponent<RiderSpawerAndUpdater>();
            spawner.config = data;
            return spawner;
        }

        [Fact]
        public void BotsWearPredefinedSetsUpToAQuarterOfTheLevelThenRandomOnes()
        {
            // Three bots are spawned in order. With a quarter of 8 being 2, the second bot still
            // gets the predefined entry and the third gets a random set.
            var spawner = Spawner();
            var riders = new List<Rider>();
            for (int i = 0; i < 3; i++)
            {
                var ship = new GameObject("Ship").AddComponent<Hull>();
                spawner.Spawn(ship, BaseRiderType.ENEMY_PLAYER_RIDER);
                riders.Add(ship.rider);
            }

            Equipment.SetProfile worn = riders[1].riderDataEntity.setProfile;
            Assert.Equal(RiderSetType.RIGHT_RIDER_SET, riders[1].riderDataEntity.riderSetType);
            // The worn profile must be a separate copy, so a change to one rider's set cannot
            // alter the shared config entry.
            Assert.NotSame(spawner.config.listSetProfile[1], worn);
            Assert.Equal((Equipment.NameSetProfile.WARRIOR, 4, 5, 6, 7, red),
                (worn.nameSetProfile, worn.weaponIndex, worn.garmentIndex, worn.tattoIndex, worn.colourIndex, worn.color));
            Equipment equipment = riders[1].equipment;
            // The garment sprite is picked by garmentIndex (5), and the body is tinted with the
            // set's colour.
            Assert.Same(equipment.garmentSprites[5], equipment.garmentRenderer.sprite);
            Assert.Equal(red, equipment.bodyRenderer.color);

            RiderDataEntity third = riders[2].riderDataEntity;
            Assert.Equal(RiderSetType.RANDOM_RIDER_SET, third.riderSetType);
            // A random set is named by looking up its parameters, so a random combination that
            // equals a predefined set takes that set's name.
            Assert.Equal(spawner.GetNameSetProfileSetProfileBySetProfileParams(third.setProfile), third.setProfile.nameSetProfile);
            // Weapon, garment and tattoo match the WARRIOR entry while colourIndex 1 differs from
            // 7, so the colour is not part of the match. With tattoo 1 in the next case nothing
            // matches, and the result is NONE.
            Assert.Equal(Equipment.NameSetProfile.WARRIOR, spawner.GetNameSetProfileSetProfileBySetProfileParams(
                new Equipment.SetProfile { weaponIndex = 4, garmentIndex = 5, tattoIndex = 6, colourIndex = 1 }));
            Assert.Equal(Equipment.NameSetProfile.NONE, spawner.GetNameSetProfileSetProfileBySetProfileParams(
                new Equipment.SetProfile { weaponIndex = 4, garmentIndex = 5, tattoIndex = 1 }));
        }

        [Fact]
        public void PlayerRiderWearsTheSavedSkinsWithThePaletteRules()
        {
            var spawner = Spawner();
            Assert.Null(PlayerInfo.Instance.GetSkinsStates());
            var skins = new SkinStateData();
            var selected = skins.skinItemsSelected;
            (selected.weaponIndex, selected.garmentIndex, selected.tattoIndex) = (4, 5, 6);
            (selected.rgbaColor.r, selected.rgbaColor.g, selected.rgbaColor.b, selected.rgbaColor.a) = (10, 20, 30, 255);

            // Each call saves the skins with a new colour index and then builds the player's
            // equipment again, so the spawner rereads the saved state every time.
            Equipment.SetProfile Wear(int colourIndex)
            {
                selected.colourIndex = colourIndex;
                PlayerInfo.Instance.SaveSkinsStates(skins);
                return spawner.UpdateEquipment(new RiderDataEntity(0, (int)BaseRiderType.PLAYER)).setProfile;
            }

            // With colour index 7 the colour comes from the saved RGBA (10, 20, 30, 255), not from
            // a palette.
            Equipment.SetProfile saved = Wear(7);
            Assert.Equal((Equipment.NameSetProfile.WARRIOR, 4, 5, 6, 7), (saved.nameSetProfile, saved.weaponIndex, saved.garmentIndex, saved.tattoIndex, saved.colourIndex));
            Assert.Equal((Color)new Color32(10, 20, 30, 255), saved.color);
            // Indices 23 and 25 give fixed palette colours instead of the saved RGBA.
            Assert.Equal(Colors.StringToColor("DDA170"), Wear(23).color);
            Assert.Equal(Colors.StringToColor("FFD048"), Wear(25).color);
            // Index -1 asks for a random colour. Forty draws check that each drawn index stays
            // within 0..22 and that its colour agrees with GetSkinColorByColourIndex.
            for (int i = 0; i < 40; i++)
            {
                Equipment.SetProfile random = Wear(-1);
                Assert.InRange(random.colourIndex, 0, 22);
                Assert.Equal(spawner.GetSkinColorByColourIndex(random.colourIndex), random.color);
            }
        }

        [Fact]
        public void SkinsBuyTakesTheCoinsAndSavesTheSetOnlyWhenThereAreEnough()
        {
            var spawner = Spawner();
            var shop = new GameObject("Skins").AddComponent<EquipmentUi>();
            (shop.riderData, shop.selectedSetIndex, shop.price) = (spawner.config, 1, 50);

            Profile.main.coins = new EncryptedInt(30);
            // The test expects EquipmentUi.Instance to be the shop added above. With 30 coins
            // against a price of 50, nothing is taken and nothing is saved.
            EquipmentUi.Instance.BuySelected();
            Assert.Equal(30, Profile.main.coins.value);
            Assert.Null(PlayerInfo.Instance.GetSkinsStates());

            Profile.main.coins = new EncryptedInt(80);
            EquipmentUi.Instance.BuySelected();
            // 80 - 50 = 30 coins remain, and set 1 is saved with its indices and with red stored
            // as 255, 0, 0, 255.
            Assert.Equal(30, Profile.main.coins.value);
            var bought = PlayerInfo.Instance.GetSkinsStates().skinItemsSelected;
            Assert.Equal((4, 5, 6, 7), (bought.weaponIndex, bought.garmentIndex, bought.tattoIndex, bought.colourIndex));
            Assert.Equal((255, 0, 0, 255), (bought.rgbaColor.r, bought.rgbaColor.g, bought.rgbaColor.b, bought.rgbaColor.a));
        }

        [Fact]
        public void ScrollViewClampsTheSelectionReportsItAndShrinksDistantItems()
        {
            Host.Reset();
            var view = new GameObject("Scroll").AddComponent<FishEyeScrollViewEffect>();
            for (int i = 0; i < 3; i++)
            {
                new GameObject("Item" + i).transform.SetParent(view.transform, false);
            }
            var reported = new List<int>();
            view.OnSelectedItemChanged += reported.Add;

            // There are three items, so 5 clamps to 2. MoveNextItem at the last item stays at 2,
            // and the three moves back give 1, then 0, then 0 again; each call reports, even when
            // the selection did not change.
            view.SetSelectedItem(5);
            view.MoveNextItem();
            view.MovePreviousItem();
            view.MovePreviousItem();
            view.MovePreviousItem();

            Assert.Equal(new[] { 2, 2, 1, 0, 0 }, reported);
            Transform first = view.transform.GetChild(0), second = view.transform.GetChild(1);
            // The selected item 0 keeps full scale, while item 1 is shrunk and lies to its right.
            Assert.Equal(Vector3.one, first.localScale);
            Assert.True(second.localScale.x < 1 && second.localPosition.x > first.localPosition.x);
        }

        [Fact]
        public void TailLineRunsFromTheAnchorToTheWeaponAndADeadShipLeavesItsEffect()
        {
            Host.Reset();
            Example.Scenes.Register();
            SceneManager.LoadScene("Location");
            // Half a second of running lets the level create the user ship before its tail is
            // read.
            Host.Run(0.5f);
            Ship ship = Game.Environment.main.userShip;
            LineRenderer line = ship.tail.tailRenderer;

            // The line holds tailTotalSegments points plus two more: the first point is the tail
            // anchor rotated by the ship's orientation, the last is the weapon, and the one before
            // the last is the tail's end.
            Assert.Equal(Config.main.tailTotalSegments + 2, line.positionCount);
            Assert.Equal(ship.position + VectorMath2D.RotateAroundOrigin(ship.tailAnchor, ship.orientation), line.GetPosition(0));
            Assert.Equal(ship.tail.endPosition, line.GetPosition(line.positionCount - 2));
            Assert.Equal(ship.weapon.position, line.GetPosition(line.positionCount - 1));

            // Moving the ship to (3, 4) first keeps the effect's position check from passing by
            // chance at the origin. The effect must also carry the rider's set colour.
            ship.position = new Vector3(3, 4);
            ship.Ruin();
            Effect effect = Object.FindObjectOfType<Effect>();
            Assert.Equal(ship.position, effect.transform.position);
            Assert.Equal(ship.rider.riderDataEntity.setProfile.color, effect.GetComponentInChildren<SpriteRenderer>().color);
        }
    }
}
