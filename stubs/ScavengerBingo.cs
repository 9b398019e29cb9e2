// Replacement for the ScavengerBingo mod: the challenge catalog that the bingo board is made from,
// the server trackers that grant a challenge, and the tracker that grants for a set of items held.
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2;
using RoR2.ExpansionManagement;
using UnityEngine;

namespace ScavengerBingo
{
    public class BingoChallengeDef : ScriptableObject
    {
        public static readonly List<BingoChallengeDef> catalog = new List<BingoChallengeDef>();
        public string nameToken;
        public string descriptionToken;
        public Sprite icon;
        public Type serverType;
        public ExpansionDef[] requiredExpansions;

        public void RegisterToCatalog()
        {
            catalog.Add(this);
        }
    }

    public abstract class BingoChallengeTrackerServer
    {
        public bool IsComplete { get; private set; }

        public virtual void OnInstall()
        {
        }

        public virtual void OnUninstall()
        {
        }

        protected void Grant()
        {
            IsComplete = true;
        }
    }

    public abstract class BingoCollectItemsChallenge : BingoChallengeTrackerServer
    {
        public abstract ItemDef[] RequiredItems { get; }

        public override void OnInstall()
        {
            base.OnInstall();
            Inventory.onInventoryChangedGlobal += Inventory_onInventoryChangedGlobal;
        }

        public override void OnUninstall()
        {
            Inventory.onInventoryChangedGlobal -= Inventory_onInventoryChangedGlobal;
            base.OnUninstall();
        }

        private void Inventory_onInventoryChangedGlobal(Inventory inventory)
        {
            if (inventory.GetComponent<PlayerCharacterMasterController>() && RequiredItems.All(item => inventory.GetItemCount(item) > 0))
            {
                Grant();
            }
        }
    }
}
