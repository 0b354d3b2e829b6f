using System;
using System.IO;
using System.Linq;
using Aftermath.Client.Models;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// Loot boxes through the host program, against the stand-in meta server run in-process: a first start, then the
    /// chest opening window opens the Common box the server gives at the start.
    /// </summary>
    public sealed class ChestOpeningHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        private string Play(params string[] taps)
        {
            var output = new StringWriter();
            _host.Run(output, HostSession.FirstStartThen("1 MainWindow.OpenChestOpeningWindow", "1 ChestOpeningWindow.OpenChest").Concat(taps),
                null, 600, until: "InventoryWindow");
            return output.ToString();
        }

        [Fact]
        public void TheOpenedBoxShowsItsRewardsAndTheInventoryHoldsThem()
        {
            // The first reward tile is tapped once the rewards show; then back to the main window and the inventory.
            string output = Play("1 ChestOpeningWindow.ChestItemViewModels[0].OnClick", "1 ChestOpeningWindow.Close", "1 MainWindow.OpenInventoryWindow");

            var account = _host.Server.State.Accounts.Values.Single();
            var character = account.Characters.Single();
            // The drop comes after the starter items.
            var dropped = character.Inventory.Skip(_host.Server.State.Balance.starterItems["Stalker"].Count).ToList();
            Assert.Equal(_host.Server.State.Balance.FindLootBox("Common").items, dropped.Count);
            Assert.Equal(0, account.LootBoxes["Common"]);

            // The chest window showed the open chest with one tile a dropped item, in the server's order.
            var shown = output.Split('\n').Last(l => l.Contains("shows ChestOpeningWindow") && l.Contains("Open=True"));
            Assert.Contains("ChestCount=0", shown);
            var tiles = shown.Split(new[] { "{AppearanceDelay=" }, StringSplitOptions.None).Skip(1).ToList();
            Assert.Equal(dropped.Count, tiles.Count);
            for (int i = 0; i < tiles.Count; i++)
            {
                Assert.Contains("Level=" + dropped[i].Level.Value + ", ", tiles[i]);
                Assert.Contains("Rarity=\"" + dropped[i].Rarity.Value + "\"", tiles[i]);
            }

            // The inventory window opened on an inventory that holds them, marked new.
            var opened = output.Substring(output.LastIndexOf("open  InventoryWindow"));
            Assert.Contains("InventoryCurrentSize=" + character.Inventory.Count + ",", opened);
            Assert.Contains("HasNewItems=True, InventoryVisible", opened);
            var scene = UnityEngine.Object.FindObjectsOfType<SceneContext>().Single().Container;
            var inventory = scene.Resolve<InventoryModel>();
            Assert.All(dropped, item => Assert.Contains(inventory.Inventory.Items, i => i.Id.Value == item.Id.Value && i.IsNew));
        }

        [Fact]
        public void ABoxThatMayNotFitTheInventoryIsNotOpened()
        {
            // A Stalker starts with four items; a Common box drops two more.
            _host.Server.State.Balance.inventoryCapacity = 5;
            string output = Play("1 InventoryFullWindow.OpenInventory");

            Assert.Contains("open  InventoryFullWindow {InventorySize=5, InventoryItemCount=4", output);
            var account = _host.Server.State.Accounts.Values.Single();
            Assert.Equal(1, account.LootBoxes["Common"]);
            Assert.Equal(4, account.Characters.Single().Inventory.Count);
            // Its button leads to the inventory, to scrap something first.
            Assert.Contains("open  InventoryWindow", output);
        }

        [Fact]
        public void WithNoBoxTheWindowOpensEmpty()
        {
            // A server that gives no box at the start: the window opens on no chest, nothing to open.
            _host.Server.State.Balance.startLootBoxes.Clear();
            var output = new StringWriter();
            _host.Run(output, HostSession.FirstStartThen("1 MainWindow.OpenChestOpeningWindow"), null, 300, until: "ChestOpeningWindow");

            Assert.Contains("open  ChestOpeningWindow {ChestCount=0, ChestOpeningEnabled=False, Open=False", output.ToString());
        }
    }
}
