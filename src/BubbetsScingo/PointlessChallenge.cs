/*
 * Challenge granted when one player's inventory holds Clumped Sand and the game's ShieldOnly item
 * at the same time. The server tracker resolves the sand item in OnInstall and checks only the
 * inventory that raised each global inventory-change event.
 */
using System;
using System.Collections.ObjectModel;
using BubbetsItems;
using BubbetsItems.Items.VoidLunar;
using RoR2;
using RoR2.ExpansionManagement;
using ScavengerBingo;
using UnityEngine;
using UnityEngine.Networking;

namespace BubbetsScingo
{
    class Pointless : BingoChallengeBase<Pointless>
    {
        public override string Name => "Pointless";

        public override string Description => "Pick up Clumped Sand and Transcendance.";

        public override Type ServerTrackedType => typeof(PointlessServerBehavior);

        public override ExpansionDef[] RequiredExpansions => new ExpansionDef[]
{
            BubbetsItems.BubbetsItemsPlugin.BubSotvExpansion,
};



        public class PointlessServerBehavior : BingoChallengeTrackerServer
        {
            public ItemDef Sand;
            public override void OnInstall()
            {
                base.OnInstall();
                Sand = SharedBase.GetInstance<ClumpedSand>().ItemDef;
                Inventory.onInventoryChangedGlobal += Inventory_onInventoryChangedGlobal;
            }

            void Inventory_onInventoryChangedGlobal(Inventory obj)
            {
                CharacterMaster component = obj.GetComponent<CharacterMaster>();
                // Both item counts and the player test must pass on the same inventory; an
                // inventory on a non-player master, or with no CharacterMaster, never grants.
                if (obj.GetItemCount(Sand) > 0 && obj.GetItemCount(RoR2Content.Items.ShieldOnly) > 0 && BingoChallengeBase.IsPlayer(component))
                {
                    Grant();
                }
            }

            public override void OnUninstall()
            {
                // Removes the handler added in OnInstall before the base teardown runs.
                Inventory.onInventoryChangedGlobal -= Inventory_onInventoryChangedGlobal;
                base.OnUninstall();
            }
        }
    }
}
