// The example host: does the game's part for BubbetsScingo. It loads BubbetsItems and the plugin, puts every
// registered challenge on the bingo board, then plays the commands read from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using BubbetsItems;
using BubbetsScingo;
using RoR2;
using ScavengerBingo;
using UnityEngine;

// BubbetsItems is set up before the plugin, so its expansions, the Tarnished buff and one instance
// of each item class already exist when the plugin's Awake runs.
new GameObject().AddComponent<BubbetsItemsPlugin>().Awake();
new GameObject().AddComponent<BubbetScingoMain>().Awake();

Dictionary<BingoChallengeTrackerServer, string> board = new Dictionary<BingoChallengeTrackerServer, string>();
foreach (BingoChallengeDef def in BingoChallengeDef.catalog)
{
    string name = Language.GetString(def.nameToken);
    Console.WriteLine($"{name}: {Language.GetString(def.descriptionToken)} (icon {(def.icon ? "found" : "missing")}; requires {string.Join(", ", def.requiredExpansions.Select(expansion => expansion.name))})");
    // Each challenge gets a new tracker of its serverType, and OnInstall runs before any command
    // is read, so the tracker is already listening when commands raise game events.
    BingoChallengeTrackerServer tracker = (BingoChallengeTrackerServer)Activator.CreateInstance(def.serverType);
    tracker.OnInstall();
    board.Add(tracker, name);
}

// A Commando player exists from the start, so give and buff work without a player command; a
// player command later changes which player they act on.
PlayerCharacterMasterController player = PlayerCharacterMasterController.Spawn("CommandoBody");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        case "player":
            player = PlayerCharacterMasterController.Spawn(words[1]);
            break;
        case "give":
            // A game item is looked up by its field name in RoR2Content.Items, as in "give
            // ShieldOnly"; failing that, a BubbetsItems item is looked up by its class name, as in
            // "give JelliedSoles 12", which gives 12 stacks.
            ItemDef item = typeof(RoR2Content.Items).GetField(words[1])?.GetValue(null) as ItemDef
                ?? SharedBase.Instances.Values.FirstOrDefault(instance => instance.ItemDef.name == words[1])?.ItemDef;
            if (item)
            {
                player.master.inventory.GiveItem(item, words.Length > 2 ? int.Parse(words[2]) : 1);
            }
            else
            {
                Console.WriteLine("No item named " + words[1]);
            }
            break;
        case "stage":
            Stage.BeginStage();
            break;
        case "wait":
            // Wait only moves the run clock and raises no event, so a timed challenge sees the new
            // time at its next event.
            Run.fixedTime += float.Parse(words[1]);
            break;
        case "buff":
            player.body.SetBuffCount(BuffCatalog.FindBuffIndex(words[1]), int.Parse(words[2]));
            break;
        default:
            Console.WriteLine("Unknown command: " + line);
            break;
    }
    // ToList copies the completed trackers first, because the loop removes them from board; each
    // one is printed and uninstalled once.
    foreach (BingoChallengeTrackerServer granted in board.Keys.Where(tracker => tracker.IsComplete).ToList())
    {
        Console.WriteLine("Granted: " + board[granted]);
        granted.OnUninstall();
        board.Remove(granted);
    }
}
