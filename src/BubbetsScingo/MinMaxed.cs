using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BubbetsItems;
using BubbetsItems.Items;
using BubbetsItems.Items.BarrierItems;
using RoR2;
using RoR2.ExpansionManagement;
using ScavengerBingo;
using UnityEngine;
using UnityEngine.Networking;

namespace BubbetsScingo
{
    class MinMaxed : BingoChallengeBase<MinMaxed>
    {
        public override string Name => "MinMaxed";

        public override string Description => "Get every barrier decay item without ever getting a barrier item.";

        public override Type ServerTrackedType => typeof(MinMaxedServerBehavior);

        public override ExpansionDef[] RequiredExpansions => new ExpansionDef[]
{
            BubbetsItems.BubbetsItemsPlugin.BubExpansion
};


        public class MinMaxedServerBehavior : BingoChallengeTrackerServer
        {
            public BodyIndex lodrbody;
            public List<ItemDef> barrier = new List<ItemDef>();
            public List<ItemDef> decay = new List<ItemDef>();

            public static ItemDef Check1;
            public static ItemDef Check2;
            public static ItemDef Check3;
            public static ItemDef Check4;
            public static ItemDef Check5;
            public static ItemDef Check6;
            public override void OnInstall()
            {
                base.OnInstall();
                Check1 = SharedBase.GetInstance<GemCarapace>().ItemDef;
                Check2 = SharedBase.GetInstance<BoneVisor>().ItemDef;
                Check3 = SharedBase.GetInstance<CeremonialProbe>().ItemDef;
                Check4 = SharedBase.GetInstance<ClayCatalyst>().ItemDef;
                Check5 = SharedBase.GetInstance<EternalSlug>().ItemDef;
                Check6 = SharedBase.GetInstance<DecreaseBarrierDecay>().ItemDef;
                ItemDef Init = RoR2Content.Items.BarrierOnKill;
                ItemDef Init2 = RoR2Content.Items.BarrierOnOverHeal;
                lodrbody = BodyCatalog.FindBodyIndex("LoaderBody");
                barrier.Add(Init2);
                barrier.Add(Init);
                barrier.Add(Check1);
                decay.Add(Check2);
                decay.Add(Check3);
                decay.Add(Check4);
                decay.Add(Check5);
                decay.Add(Check6);

                Inventory.onInventoryChangedGlobal += Inventory_onInventoryChangedGlobal;
            }

            public override void OnUninstall()
            {
                Inventory.onInventoryChangedGlobal -= Inventory_onInventoryChangedGlobal;
                base.OnUninstall();
            }

            void Inventory_onInventoryChangedGlobal(Inventory obj)

            {

                ReadOnlyCollection<PlayerCharacterMasterController> instances = PlayerCharacterMasterController.instances;
                var Barrier = true;
                foreach (var Human in instances)
                {

                    var Inv = Human.master?.inventory;
                    List<ItemDef> Barrier_reqs = barrier;
                    if ((bool)Human.body)
                    {
                        if (Human.body.bodyIndex == lodrbody)
                            Barrier = false;
                    
                    }
                        if (Inv) {
                        if (Barrier_reqs.Count > 0)
                        {
                            for (int i = Barrier_reqs.Count - 1; i >= 0; i--)
                            {
                                if (Inv.GetItemCount(barrier[i]) > 0)
                                {
                                    Barrier_reqs.RemoveAt(i);
                                }

                                else if (Inv.GetItemCount(barrier[i]) == 0)
                                {
                                    Barrier_reqs = barrier;
                                }
                            }
                        }
                    }
                    
                    if (Inv) {
                        if (decay.Count > 0)
                        {
                            for (int i2 = decay.Count - 1; i2 >= 0; i2--)
                            {
                                if (Inv.GetItemCount(decay[i2]) > 0)
                                {
                                    decay.RemoveAt(i2);
                                }

                            }
                        }
                    }
                    if (decay.Count == 0 && Barrier_reqs.Count == 3 && Barrier)
                            {
                        Grant();
                        break;
                    }

                    




                }


            }
        }
    }
}
