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
        public static ManualLogSource Nooplog;
        public static AssetBundle Noopbundle;
        public void Awake()
        {
            Nooplog = Logger;
            Noopbundle = AssetBundle.LoadFromFile(Assembly.GetExecutingAssembly().Location.Replace("BubbetsScingo.dll", "bubbetscingo.bundle"));


            var ChallengeChallengeChallenge = Assembly.GetExecutingAssembly().GetTypes().Where(type => !type.IsAbstract && type.IsSubclassOf(typeof(BingoChallengeBase)));
            foreach(var Thebirdisthewhordandtheworddidbecometheyouknowtherestbutfortreecomputers in ChallengeChallengeChallenge)
            {
                BingoChallengeBase ChallengeInstance = (BingoChallengeBase)Activator.CreateInstance(Thebirdisthewhordandtheworddidbecometheyouknowtherestbutfortreecomputers);
                if(ChallengeInstance.IsEnabled)
                {
                    ChallengeInstance.Init();
                }
            }


        }


    }
}
