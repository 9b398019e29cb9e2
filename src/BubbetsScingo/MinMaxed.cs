/*
 * Challenge granted when every barrier-decay item has been seen in player inventories while the
 * barrier list keeps all three entries and no scanned player is on the Loader body. The server
 * tracker fills a barrier list and a decay list from BubbetsItems and the base game in OnInstall.
 * It then rechecks each player's inventory on every global inventory change and calls Grant once
 * these conditions hold.
 */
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
            /// <summary>
            /// Body index looked up by name in OnInstall; a scanned player on this body blocks the
            /// grant.
            /// </summary>
            public BodyIndex loaderBody;
            /// <summary>
            /// Holds three entries once OnInstall runs; an entry is removed whenever a scanned
            /// player holds that item.
            /// </summary>
            public List<ItemDef> barrier = new List<ItemDef>();
            /// <summary>
            /// Decay items not yet seen in any player's inventory. Entries are removed and never
            /// re-added, so an empty list means each item was held at some point.
            /// </summary>
            public List<ItemDef> decay = new List<ItemDef>();

            public static ItemDef GemCarapaceDef;
            public static ItemDef BoneVisorDef;
            public static ItemDef CeremonialProbeDef;
            public static ItemDef ClayCatalystDef;
            public static ItemDef EternalSlugDef;
            public static ItemDef DecreaseBarrierDecayDef;
            public override void OnInstall()
            {
                base.OnInstall();
                GemCarapaceDef = SharedBase.GetInstance<GemCarapace>().ItemDef;
                BoneVisorDef = SharedBase.GetInstance<BoneVisor>().ItemDef;
                CeremonialProbeDef = SharedBase.GetInstance<CeremonialProbe>().ItemDef;
                ClayCatalystDef = SharedBase.GetInstance<ClayCatalyst>().ItemDef;
                EternalSlugDef = SharedBase.GetInstance<EternalSlug>().ItemDef;
                DecreaseBarrierDecayDef = SharedBase.GetInstance<DecreaseBarrierDecay>().ItemDef;
                ItemDef Init = RoR2Content.Items.BarrierOnKill;
                ItemDef Init2 = RoR2Content.Items.BarrierOnOverHeal;
                loaderBody = BodyCatalog.FindBodyIndex("LoaderBody");
                barrier.Add(Init2);
                barrier.Add(Init);
                barrier.Add(GemCarapaceDef);
                decay.Add(BoneVisorDef);
                decay.Add(CeremonialProbeDef);
                decay.Add(ClayCatalystDef);
                decay.Add(EternalSlugDef);
                decay.Add(DecreaseBarrierDecayDef);

                // Subscribed last, so both lists and loaderBody are filled before the first
                // callback; OnUninstall removes the same handler.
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
                var NoLoader = true;
                foreach (var Human in instances)
                {

                    var Inv = Human.master?.inventory;
                    // Barrier_reqs refers to the same list object as barrier, so the RemoveAt
                    // below shrinks barrier itself, and the assignment in the else branch leaves
                    // it unchanged.
                    List<ItemDef> Barrier_reqs = barrier;
                    if (Human.body)
                    {
                        if (Human.body.bodyIndex == loaderBody)
                            NoLoader = false;
                    
                    }
                        if (Inv) {
                        if (Barrier_reqs.Count > 0)
                        {
                            // Iterating from the end lets RemoveAt run without shifting the
                            // indices still to be visited.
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
                    // Grant needs every decay item removed and all three barrier entries still
                    // present. For example, once a player holding Gem Carapace is scanned, barrier
                    // drops to two entries, and no later scan can grant.
                    if (decay.Count == 0 && Barrier_reqs.Count == 3 && NoLoader)
                            {
                        Grant();
                        // The loop stops at the first grant, so players after this one are not
                        // scanned for this change.
                        break;
                    }

                    




                }


            }
        }
    }
}
