/*
 * Challenge granted when the Tarnished buff is cleared from a body within 30 seconds of a stage
 * starting. The server tracker records the stage start time and hooks CharacterBody.SetBuffCount
 * to watch every buff count change. OnUninstall removes both subscriptions.
 */
using BepInEx;
using ScavengerBingo;
using System;
using BubbetsItems;
using BubbetsItems.Items;
using RoR2;
using RoR2.ExpansionManagement;
using UnityEngine;
using R2API;
using RoR2.UI;
using R2API.Networking.Interfaces;

using UnityEngine.Events;


namespace BubbetsScingo
{
    class Tarnished : BingoChallengeBase<Tarnished>
    {
        public override string Name => "Immediate Regret";

        public override string Description => "Break Tarnished within 30 seconds of entering a stage.";

        public override Type ServerTrackedType => typeof(TarnishedBingoServerBehavior);

        public override ExpansionDef[] RequiredExpansions => new ExpansionDef[]
{
            BubbetsItems.BubbetsItemsPlugin.BubSotvExpansion,
};



        public class TarnishedBingoServerBehavior : BingoChallengeTrackerServer
        {
            public BuffIndex tarnishedBuff;
            public Run.FixedTimeStamp TimeStamp;
            public override void OnInstall()
            {
                base.OnInstall();
                tarnishedBuff = BuffCatalog.FindBuffIndex("BuffDefTarnished");
                Stage.onServerStageBegin += Stage_onServerStageBegin;
                On.RoR2.CharacterBody.SetBuffCount += CharacterBody_SetBuffCount;
            }

            private void CharacterBody_SetBuffCount(On.RoR2.CharacterBody.orig_SetBuffCount orig, CharacterBody self, BuffIndex buffType, int newCount)
            {
                // TimeStamp is reset at each server stage start, so timeSince counts seconds into
                // the current stage. A count set to 0 at 29 seconds grants; at 31 seconds it does
                // not. The check applies to any body, not only players.
                if (TimeStamp.timeSince < 30 && buffType == tarnishedBuff)
                {
                    if (newCount == 0)
                    {
                        Grant();
                    }
                }
                // The original method always runs afterwards, so the hook only observes the change
                // and never blocks it.
                orig(self, buffType, newCount);
            }

            void Stage_onServerStageBegin(Stage obj)
            {
                TimeStamp = Run.FixedTimeStamp.now;
            }

            public override void OnUninstall()
            {
                Stage.onServerStageBegin -= Stage_onServerStageBegin;
                On.RoR2.CharacterBody.SetBuffCount -= CharacterBody_SetBuffCount;
                base.OnUninstall();
            }


        }

    }
}
