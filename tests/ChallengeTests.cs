/*
 * Checks each challenge that the plugin registers by driving the stubbed game directly. The static
 * constructor loads BubbetsItems and then the plugin, once for the whole class. Each test installs
 * trackers through Install, spawns players, gives items, sets buffs or moves the clock, and then
 * reads IsComplete. xUnit calls Dispose after each test; it uninstalls the test's trackers and
 * destroys every live player, so no handler or player carries over into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BubbetsItems;
using BubbetsItems.Items;
using BubbetsItems.Items.BarrierItems;
using BubbetsItems.Items.VoidLunar;
using BubbetsScingo;
using RoR2;
using ScavengerBingo;
using UnityEngine;
using Xunit;

namespace BubbetsScingo.Tests
{
    // The game's state is static, so every test stands in this one class: they run one after another.
    public class ChallengeTests : IDisposable
    {
        /// <summary>
        /// Holds the trackers that this test installed, so Dispose can unsubscribe them.
        /// </summary>
        private readonly List<BingoChallengeTrackerServer> trackers = new List<BingoChallengeTrackerServer>();

        static ChallengeTests()
        {
            // Uses the same order as the example host, because the plugin is loaded after
            // BubbetsItems.
            new GameObject().AddComponent<BubbetsItemsPlugin>().Awake();
            new GameObject().AddComponent<BubbetScingoMain>().Awake();
        }

        public void Dispose()
        {
            trackers.ForEach(tracker => tracker.OnUninstall());
            // ToList copies instances first, because Destroy runs OnDestroy, which removes the
            // player from the list being walked.
            PlayerCharacterMasterController.instances.ToList().ForEach(player => UnityEngine.Object.Destroy(player.gameObject));
        }

        private BingoChallengeTrackerServer Install(string name)
        {
            // Finds the challenge by its display name, not by its token; First throws if no
            // registered challenge has that name.
            BingoChallengeDef def = BingoChallengeDef.catalog.First(challenge => Language.GetString(challenge.nameToken) == name);
            BingoChallengeTrackerServer tracker = (BingoChallengeTrackerServer)Activator.CreateInstance(def.serverType);
            tracker.OnInstall();
            trackers.Add(tracker);
            return tracker;
        }

        /// <summary>
        /// Returns only the inventory; the player stays in instances until Dispose destroys it.
        /// </summary>
        private static Inventory Spawn(string bodyName = "CommandoBody")
        {
            return PlayerCharacterMasterController.Spawn(bodyName).master.inventory;
        }

        private static ItemDef Item<T>() where T : SharedBase
        {
            return SharedBase.GetInstance<T>().ItemDef;
        }

        /// <summary>
        /// These five are the decay items: with them and no barrier item, MinMaxed is expected to
        /// be granted.
        /// </summary>
        private static void GiveDecayItems(Inventory inventory)
        {
            inventory.GiveItem(Item<BoneVisor>());
            inventory.GiveItem(Item<CeremonialProbe>());
            inventory.GiveItem(Item<ClayCatalyst>());
            inventory.GiveItem(Item<EternalSlug>());
            inventory.GiveItem(Item<DecreaseBarrierDecay>());
        }

        [Fact]
        public void LoadingRegistersEachChallengeWithNameDescriptionIconAndExpansions()
        {
            // Names are compared in ordinal order, so the check does not depend on registration
            // order; "Immediate" sorts before "MinMaxed" because 'I' < 'M', and "MinMaxed" before
            // "Mistake" because 'n' < 's'.
            List<BingoChallengeDef> defs = BingoChallengeDef.catalog.Take(5).ToList();
            Assert.Equal(new[] { "Immediate Regret", "MinMaxed", "Mistake From The Depths", "Pointless", "Soles-Like" },
                defs.Select(def => Language.GetString(def.nameToken)).OrderBy(name => name, StringComparer.Ordinal));
            // The stub's implicit bool makes this a null check on each icon.
            Assert.All(defs, def => Assert.True(def.icon));
            BingoChallengeDef soles = defs.Single(def => Language.GetString(def.nameToken) == "Soles-Like");
            Assert.Equal("Collect 12 Jellied Soles.", Language.GetString(soles.descriptionToken));
            // LoadAsset names the sprite after the asset asked for, so this shows which asset the
            // icon was loaded from.
            Assert.Equal("soles-like", soles.icon.name);
            Assert.Equal(new[] { BubbetsItemsPlugin.BubExpansion }, soles.requiredExpansions);
        }

        [Fact]
        public void InitReportsAMissingIconAndASecondInstance()
        {
            // The bundle is static, so it is saved here and restored in finally; otherwise later
            // tests would run with the empty bundle.
            AssetBundle bundle = BubbetScingoMain.Bundle;
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // GetTempFileName creates an empty file, which is not a zip, so the file is deleted
            // and recreated as an empty archive; the bundle loaded from it then holds no assets.
            string empty = Path.GetTempFileName();
            File.Delete(empty);
            ZipFile.Open(empty, ZipArchiveMode.Create).Dispose();
            try
            {
                // The stub logger writes to Console, so redirecting Console captures the plugin's
                // log lines.
                Console.SetOut(log);
                BubbetScingoMain.Bundle = AssetBundle.LoadFromFile(empty);
                // The static constructor already created one Pointless, so the log expected below
                // comes from this second instance.
                BingoChallengeBase challenge = (BingoChallengeBase)Activator.CreateInstance(typeof(BubbetScingoMain).Assembly.GetType("BubbetsScingo.Pointless"));
                challenge.Init();
                // "Error" padded to 7 characters by {level,-7} gives "Error" followed by two
                // spaces, and then comes the logger's source name.
                Assert.Contains("[Error  :Thismodsucks] Singleton class \"Pointless\" was instantiated twice", log.ToString());
                Assert.Contains("[Error  :Thismodsucks] No suitable icon found!", log.ToString());
                Assert.False(challenge.BingoChallengeDef.icon);
            }
            finally
            {
                Console.SetOut(console);
                BubbetScingoMain.Bundle = bundle;
                File.Delete(empty);
            }
        }

        [Fact]
        public void MistakeFromTheDepthsIsGrantedForASubmergingCistern()
        {
            BingoChallengeTrackerServer tracker = Install("Mistake From The Depths");
            Inventory inventory = Spawn();
            inventory.GiveItem(Item<JelliedSoles>());
            Assert.False(tracker.IsComplete);
            // The Jellied Soles given just before do not grant; only the Submerging Cistern does.
            inventory.GiveItem(Item<SubmergingCistern>());
            Assert.True(tracker.IsComplete);
        }

        [Fact]
        public void MinMaxedIsGrantedForEveryDecayItemWithoutBarrier()
        {
            BingoChallengeTrackerServer tracker = Install("MinMaxed");
            Inventory inventory = Spawn();
            inventory.GiveItem(Item<BoneVisor>());
            Assert.False(tracker.IsComplete);
            // GiveDecayItems gives Bone Visor a second time, so it holds 2 stacks, and the
            // challenge still counts it as held.
            GiveDecayItems(inventory);
            Assert.True(tracker.IsComplete);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void MinMaxedIsNotGrantedOnceABarrierItemWasHeld(int barrierItem)
        {
            BingoChallengeTrackerServer tracker = Install("MinMaxed");
            Inventory inventory = Spawn();
            // The index picks one barrier item per case: 0 gives BarrierOnOverHeal, 1 gives
            // BarrierOnKill and 2 gives Gem Carapace.
            inventory.GiveItem(new[] { RoR2Content.Items.BarrierOnOverHeal, RoR2Content.Items.BarrierOnKill, Item<GemCarapace>() }[barrierItem]);
            // The first player is destroyed and the decay items go to a new one, so the test
            // checks that a barrier item held earlier still blocks the grant.
            UnityEngine.Object.Destroy(inventory.gameObject);
            GiveDecayItems(Spawn());
            Assert.False(tracker.IsComplete);
        }

        [Fact]
        public void MinMaxedIsNotGrantedToALoader()
        {
            BingoChallengeTrackerServer tracker = Install("MinMaxed");
            // LoaderBody maps to BodyIndex 1 in the stub catalog, while Commando maps to 0.
            GiveDecayItems(Spawn("LoaderBody"));
            Assert.False(tracker.IsComplete);
        }

        [Fact]
        public void PointlessIsGrantedForClumpedSandAndTranscendenceOnAPlayer()
        {
            BingoChallengeTrackerServer tracker = Install("Pointless");
            // The monster has a master and an inventory but no PlayerCharacterMasterController, so
            // holding both items on it must not grant.
            GameObject monster = new GameObject();
            monster.AddComponent<CharacterMaster>();
            Inventory monsterInventory = monster.AddComponent<Inventory>();
            monsterInventory.GiveItem(Item<ClumpedSand>());
            monsterInventory.GiveItem(RoR2Content.Items.ShieldOnly);
            Assert.False(tracker.IsComplete);
            Inventory inventory = Spawn();
            inventory.GiveItem(Item<ClumpedSand>());
            Assert.False(tracker.IsComplete);
            inventory.GiveItem(RoR2Content.Items.ShieldOnly);
            Assert.True(tracker.IsComplete);
        }

        [Fact]
        public void SolesLikeIsGrantedForTwelveJelliedSoles()
        {
            BingoChallengeTrackerServer tracker = Install("Soles-Like");
            Inventory inventory = Spawn();
            // Eleven stacks arrive in one call, which raises one change event; the next single
            // stack brings the count to 12.
            inventory.GiveItem(Item<JelliedSoles>(), 11);
            Assert.False(tracker.IsComplete);
            inventory.GiveItem(Item<JelliedSoles>());
            Assert.True(tracker.IsComplete);
        }

        [Fact]
        public void ImmediateRegretIsGrantedWhenTarnishedBreaksWithin30SecondsOfAStage()
        {
            BingoChallengeTrackerServer tracker = Install("Immediate Regret");
            CharacterBody body = PlayerCharacterMasterController.Spawn("CommandoBody").body;
            BuffIndex tarnished = BuffCatalog.FindBuffIndex("BuffDefTarnished");
            Stage.BeginStage();
            // Tarnished breaking exactly 30 seconds after the stage began must not grant.
            // Timestamps are relative, so clock time left over from earlier tests does not matter.
            Run.fixedTime += 30;
            body.SetBuffCount(tarnished, 0);
            Assert.False(tracker.IsComplete);
            Stage.BeginStage();
            Run.fixedTime += 29;
            // "Other" is never registered, so FindBuffIndex gives BuffIndex.None (-1); changing
            // that buff must not grant.
            body.SetBuffCount(BuffCatalog.FindBuffIndex("Other"), 0);
            body.SetBuffCount(tarnished, 1);
            Assert.False(tracker.IsComplete);
            // Tarnished goes from 1 to 0 at 29 seconds after the new stage began, which falls
            // inside the window, so the challenge is granted.
            body.SetBuffCount(tarnished, 0);
            Assert.True(tracker.IsComplete);
        }
    }
}
