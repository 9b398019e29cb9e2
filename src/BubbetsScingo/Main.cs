/*
 * Plugin entry point: on Awake it stores the logger, loads the asset bundle that sits beside the
 * plugin's DLL, then creates every concrete BingoChallengeBase subclass in this assembly and
 * initializes the enabled ones.
 */
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Logging;
using ExamplePlugin;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;

namespace BubbetsScingo
{
    [BepInDependency("com.bepis.r2api")]
    [BepInDependency("bubbet.bubbetsitems")]
    [BepInDependency("com.groovesalad.ScavengerBingo")]
    [BepInPlugin("com.Lannoria.Thismodsucks", "Thismodsucks", "1.0.0")]
    public class BubbetScingoMain : BaseUnityPlugin
    {
        public static ManualLogSource LogSource;
        public static AssetBundle Bundle;
        public void Awake()
        {
            LogSource = Logger;
            // The bundle path is the assembly path with the DLL file name swapped, so both files
            // must share a folder. The bundle is loaded before any challenge's Init reads icons
            // from it.
            Bundle = AssetBundle.LoadFromFile(Assembly.GetExecutingAssembly().Location.Replace("BubbetsScingo.dll", "bubbetscingo.bundle"));


            var ChallengeTypes = Assembly.GetExecutingAssembly().GetTypes().Where(type => !type.IsAbstract && type.IsSubclassOf(typeof(BingoChallengeBase)));
            foreach(var ChallengeType in ChallengeTypes)
            {
                BingoChallengeBase ChallengeInstance = (BingoChallengeBase)Activator.CreateInstance(ChallengeType);
                if(ChallengeInstance.IsEnabled)
                {
                    ChallengeInstance.Init();
                }
            }


        }


    }
}
