// Stand-in for the game Risk of Rain 2: the players, bodies, inventories, catalogs, stage and run clock
// that the plugin calls, with the host's part (spawning a player, starting a stage) that drives them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace RoR2
{
    public class CharacterBody : MonoBehaviour
    {
        private readonly Dictionary<BuffIndex, int> buffCounts = new Dictionary<BuffIndex, int>();
        public CharacterMaster master;
        public BodyIndex bodyIndex;

        public void SetBuffCount(BuffIndex buffType, int newCount)
        {
            global::On.RoR2.CharacterBody.Call((self, buff, count) => self.buffCounts[buff] = count, this, buffType, newCount);
        }
    }

    public class CharacterMaster : MonoBehaviour
    {
        public Inventory inventory => GetComponent<Inventory>();
    }

    public class PlayerCharacterMasterController : MonoBehaviour
    {
        private static readonly List<PlayerCharacterMasterController> live = new List<PlayerCharacterMasterController>();
        public static readonly ReadOnlyCollection<PlayerCharacterMasterController> instances = live.AsReadOnly();
        public CharacterBody body;

        public CharacterMaster master => GetComponent<CharacterMaster>();

        // The host's part: a player's master, inventory and controller share one GameObject, its body stands on another.
        public static PlayerCharacterMasterController Spawn(string bodyName)
        {
            GameObject masterObject = new GameObject();
            masterObject.AddComponent<Inventory>();
            PlayerCharacterMasterController player = masterObject.AddComponent<PlayerCharacterMasterController>();
            player.body = new GameObject().AddComponent<CharacterBody>();
            player.body.master = masterObject.AddComponent<CharacterMaster>();
            player.body.bodyIndex = BodyCatalog.FindBodyIndex(bodyName);
            live.Add(player);
            return player;
        }

        internal override void OnDestroy()
        {
            live.Remove(this);
        }
    }

    public class Inventory : MonoBehaviour
    {
        private readonly Dictionary<ItemDef, int> itemStacks = new Dictionary<ItemDef, int>();

        public static event Action<Inventory> onInventoryChangedGlobal;

        public int GetItemCount(ItemDef itemDef)
        {
            return itemStacks.TryGetValue(itemDef, out int count) ? count : 0;
        }

        public void GiveItem(ItemDef itemDef, int count = 1)
        {
            itemStacks[itemDef] = GetItemCount(itemDef) + count;
            onInventoryChangedGlobal?.Invoke(this);
        }
    }

    public class ItemDef : ScriptableObject
    {
    }

    public static class RoR2Content
    {
        public static class Items
        {
            public static ItemDef BarrierOnKill = new ItemDef { name = "BarrierOnKill" };
            public static ItemDef BarrierOnOverHeal = new ItemDef { name = "BarrierOnOverHeal" };
            public static ItemDef ShieldOnly = new ItemDef { name = "ShieldOnly" };
        }
    }

    public enum BuffIndex
    {
        None = -1
    }

    public static class BuffCatalog
    {
        private static readonly List<string> buffNames = new List<string>();

        public static void Register(string name)
        {
            buffNames.Add(name);
        }

        public static BuffIndex FindBuffIndex(string name)
        {
            return (BuffIndex)buffNames.IndexOf(name);
        }
    }

    public enum BodyIndex
    {
        None = -1
    }

    public static class BodyCatalog
    {
        /// <summary>
        /// Only these two bodies are known in this stub, so any other name gives BodyIndex.None
        /// (-1); the game's catalog holds every body.
        /// </summary>
        private static readonly string[] bodyNames = { "CommandoBody", "LoaderBody" };

        public static BodyIndex FindBodyIndex(string name)
        {
            return (BodyIndex)Array.IndexOf(bodyNames, name);
        }
    }

    public class Stage
    {
        public static event Action<Stage> onServerStageBegin;

        // The host's part: a new stage begins.
        public static void BeginStage()
        {
            onServerStageBegin?.Invoke(new Stage());
        }
    }

    public class Run
    {
        // The run clock in seconds, which the host advances.
        public static float fixedTime;

        public struct FixedTimeStamp
        {
            private readonly float t;

            private FixedTimeStamp(float t)
            {
                this.t = t;
            }

            public static FixedTimeStamp now => new FixedTimeStamp(fixedTime);

            public float timeSince => fixedTime - t;
        }
    }

    public static class LegacyResourcesAPI
    {
        public static T Load<T>(string path) where T : UnityEngine.Object
        {
            // This stub gives null for every path, unlike the game, which loads the resource at
            // that path.
            return null;
        }
    }

    public static class Language
    {
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string token)
        {
            return strings.TryGetValue(token, out string text) ? text : token;
        }
    }
}

namespace RoR2.ExpansionManagement
{
    public class ExpansionDef : ScriptableObject
    {
    }
}

namespace On.RoR2
{
    // The MMHOOK hook on RoR2.CharacterBody.SetBuffCount: each hook gets the next one as orig, the last the game's own change.
    public static class CharacterBody
    {
        public delegate void orig_SetBuffCount(global::RoR2.CharacterBody self, global::RoR2.BuffIndex buffType, int newCount);

        public delegate void hook_SetBuffCount(orig_SetBuffCount orig, global::RoR2.CharacterBody self, global::RoR2.BuffIndex buffType, int newCount);

        private static readonly List<hook_SetBuffCount> hooks = new List<hook_SetBuffCount>();

        public static event hook_SetBuffCount SetBuffCount
        {
            add => hooks.Add(value);
            remove => hooks.Remove(value);
        }

        internal static void Call(orig_SetBuffCount orig, global::RoR2.CharacterBody self, global::RoR2.BuffIndex buffType, int newCount)
        {
            foreach (hook_SetBuffCount hook in hooks)
            {
                orig_SetBuffCount next = orig;
                orig = (body, buff, count) => hook(next, body, buff, count);
            }
            orig(self, buffType, newCount);
        }
    }
}
