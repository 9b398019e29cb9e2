// Replacement for the BubbetsItems mod: its two expansions, the Tarnished buff and the items the challenges name,
// one instance of each item class with its own ItemDef.
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using RoR2;
using RoR2.ExpansionManagement;

namespace BubbetsItems
{
    [BepInPlugin("bubbet.bubbetsitems", "BubbetsItems", "1.0.0")]
    public class BubbetsItemsPlugin : BaseUnityPlugin
    {
        public static ExpansionDef BubExpansion;
        public static ExpansionDef BubSotvExpansion;

        public void Awake()
        {
            BubExpansion = new ExpansionDef { name = "BubExpansion" };
            BubSotvExpansion = new ExpansionDef { name = "BubSotvExpansion" };
            BuffCatalog.Register("BuffDefTarnished");
            foreach (Type type in GetType().Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(SharedBase))))
            {
                SharedBase.Instances[type] = (SharedBase)Activator.CreateInstance(type);
            }
        }
    }

    public abstract class SharedBase
    {
        public static readonly Dictionary<Type, SharedBase> Instances = new Dictionary<Type, SharedBase>();
        public readonly ItemDef ItemDef;

        protected SharedBase()
        {
            ItemDef = new ItemDef { name = GetType().Name };
        }

        public static T GetInstance<T>() where T : SharedBase
        {
            return (T)Instances[typeof(T)];
        }
    }
}

namespace BubbetsItems.Items
{
    public class SubmergingCistern : SharedBase { }
    public class JelliedSoles : SharedBase { }
}

namespace BubbetsItems.Items.BarrierItems
{
    public class GemCarapace : SharedBase { }
    public class BoneVisor : SharedBase { }
    public class CeremonialProbe : SharedBase { }
    public class ClayCatalyst : SharedBase { }
    public class EternalSlug : SharedBase { }
    public class DecreaseBarrierDecay : SharedBase { }
}

namespace BubbetsItems.Items.VoidLunar
{
    public class ClumpedSand : SharedBase { }
}
