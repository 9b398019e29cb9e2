/*
 * Declares a challenge completed by obtaining the Submerging Cistern item. Tracking is left to
 * ScavengerBingo's BingoCollectItemsChallenge, which receives that item through RequiredItems, and
 * the challenge requires BubSotvExpansion.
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
    class GetVoidUrn : BingoChallengeBase<GetVoidUrn>
    {
        public override string Name => "Mistake From The Depths";

        public override string Description => "Get a Submerging Cistern.";

        public override Type ServerTrackedType => typeof(GetVoidUrnServerTracker);

        public override ExpansionDef[] RequiredExpansions => new ExpansionDef[]
{
            BubbetsItems.BubbetsItemsPlugin.BubSotvExpansion,
};
        public class GetVoidUrnServerTracker : BingoCollectItemsChallenge
        {
            public override ItemDef[] RequiredItems => new ItemDef[]
{
                SharedBase.GetInstance<SubmergingCistern>().ItemDef
};
        }
    }
}
