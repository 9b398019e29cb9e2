/*
 * Challenge granted once any player holds at least twelve Jellied Soles. The server tracker looks
 * up the item in OnInstall. On every global inventory change it scans all player masters instead
 * of only the inventory that changed.
 */
using System;
using BubbetsItems;
using BubbetsItems.Items;
using RoR2;
using RoR2.ExpansionManagement;
using ScavengerBingo;
using UnityEngine;



namespace BubbetsScingo
{
    class SolesLike : BingoChallengeBase<SolesLike>
    {
        public override string Name => "Soles-Like";

        public override string Description => "Collect 12 Jellied Soles.";

        public override Type ServerTrackedType => typeof(SolesLikeBehavior);

        public override ExpansionDef[] RequiredExpansions => new ExpansionDef[]
{
            BubbetsItems.BubbetsItemsPlugin.BubExpansion
};



        public class SolesLikeBehavior : BingoChallengeTrackerServer
        {
            public ItemDef Soles;
            public override void OnInstall()
            {
                base.OnInstall();
                Soles = SharedBase.GetInstance<JelliedSoles>().ItemDef;
                Inventory.onInventoryChangedGlobal += Inventory_onInventoryChangedGlobal;
            }

            void Inventory_onInventoryChangedGlobal(Inventory obj)
            {
                // Because every player is scanned, a change to any inventory, including a
                // non-player one, rechecks all of them. The first player with 12 or more stacks
                // triggers Grant and ends the loop.
                foreach (var Human in PlayerCharacterMasterController.instances)
                {
                    // A controller without a master yields null, which the check below skips.
                    var Inv = Human.master?.inventory;
                    if (Inv)
                    {
                        if (Inv.GetItemCount(Soles) >= 12)
                        {
                            Grant();
                            break;
                        }
                            
                    }

                }
            


            }

            public override void OnUninstall()
            {
                Inventory.onInventoryChangedGlobal -= Inventory_onInventoryChangedGlobal;
                base.OnUninstall();
            }
        }
    }
}
