/*
 * Shared setup for each bingo challenge. A subclass supplies a name, a description, a tracker type
 * and the expansions it needs. Init turns these into localization tokens, a thumbnail from the
 * plugin's asset bundle, and a ScavengerBingo.BingoChallengeDef, which it registers to the catalog
 * unless the challenge is excluded. The generic subclass keeps one instance per concrete challenge
 * type. Static helpers log through the plugin's log source and test whether a body or master
 * belongs to a player.
 */
using BepInEx;
using RoR2.UI;
using ScavengerBingo;
using System;
using R2API;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using RoR2;

namespace BubbetsScingo
{
    public abstract class BingoChallengeBase
    {
        //init stuff amd base
        public static RoR2.ExpansionManagement.ExpansionDef DLC1 = RoR2.LegacyResourcesAPI.Load<RoR2.ExpansionManagement.ExpansionDef>("ExpansionDefs/DLC1");
        public static GameObject nullModel = LegacyResourcesAPI.Load<GameObject>("Prefabs/NullModel");
        public virtual bool IsEnabled { get; } = true;
        public abstract string Name { get; }

        public abstract string Description { get; }

        public abstract Type ServerTrackedType { get; }

        public virtual RoR2.ExpansionManagement.ExpansionDef[] RequiredExpansions { get; } = null;

        public virtual bool ExcludeFromCatalog { get; } = false;

        public ScavengerBingo.BingoChallengeDef BingoChallengeDef;
        
        public virtual void Init()
        {
            Log("Initializing Challenge: " + this.Name);
            // Spaces are removed to build the token stem, so "Mistake From The Depths" gives
            // BINGOCHALLENGE_BINGOMISTAKEFROMTHEDEPTHS_NAME and the matching _DESCRIPTION token.
            string Internal_Name = "Bingo" + this.Name.Replace(" ", "");
            string Token_Name = "BINGOCHALLENGE_" + Internal_Name.ToUpper() + "_NAME";
            string Token_Description = "BINGOCHALLENGE_" + Internal_Name.ToUpper() + "_DESCRIPTION";
                    
            // The asset key is the name with spaces and question marks removed, then lowercased,
            // so "Soles-Like" becomes "soles-like". Bundle must already be loaded before Init
            // runs.
            Sprite Thumbnail = BubbetScingoMain.Bundle.LoadAsset<UnityEngine.Sprite>((this.Name.Replace(" ", "")).Replace("?", "").ToLower());
            // A missing icon is only logged; the def is still built and registered with a null
            // icon.
            if (!Thumbnail)
                {
                BubbetScingoMain.LogSource.LogError("No suitable icon found!");
                }
            LanguageAPI.Add(Token_Name, this.Name);
            LanguageAPI.Add(Token_Description, this.Description);
            BingoChallengeDef = ScriptableObject.CreateInstance<ScavengerBingo.BingoChallengeDef>();
            BingoChallengeDef.nameToken = Token_Name;
            BingoChallengeDef.descriptionToken = Token_Description;
            BingoChallengeDef.icon = Thumbnail;
            BingoChallengeDef.serverType = this.ServerTrackedType;
            BingoChallengeDef.requiredExpansions = this.RequiredExpansions;
            if (!this.ExcludeFromCatalog)
            {
            BingoChallengeDef.RegisterToCatalog();
            }
        }
        public static void Log(object info)
        {
            BubbetScingoMain.LogSource.LogInfo(info);
        }

        public static bool IsPlayer(CharacterBody characterBody)
        {
            // Short-circuits on a missing body or master, so absent input returns false.
            return characterBody && characterBody.master && IsPlayer(characterBody.master);
        }

        public static bool IsPlayer(CharacterMaster characterMaster)
        {
            return characterMaster && characterMaster.GetComponent<PlayerCharacterMasterController>();
        }




    }
    public abstract class BingoChallengeBase<T> : BingoChallengeBase where T : BingoChallengeBase<T>
    {
        public static T Instance { get; private set; }

        /// <summary>
        /// The first constructed instance of T becomes Instance; any later one only logs an error
        /// and leaves Instance unchanged.
        /// </summary>
        public BingoChallengeBase()
        {
            if (Instance != null)
            {
                BubbetScingoMain.LogSource.LogError($"Singleton class \"{typeof(T).Name}\" was instantiated twice");
            }
            else
            {
                Instance = (this as T);
            }
        }
    }
}
