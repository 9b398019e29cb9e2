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
                var Human = PlayerCharacterMasterController.instances;
                foreach (var Human2 in Human)
                {
                    var Inventorylmao = Human2.master?.inventory;
                    if (Inventorylmao)
                    {
                        if (Inventorylmao.GetItemCount(Soles) >= 12)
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
