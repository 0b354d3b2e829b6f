using System;
using System.IO;
using System.Linq;
using Aftermath.Client.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using UnityWeld.Binding;
using Xunit;

namespace Tests.Host
{
    /// <summary>
    /// The inventory through the host program, against the stand-in meta server run in-process: a first start, then the
    /// inventory window, where a player equips the spare rifle the server gives a Stalker and scraps the one taken off.
    /// </summary>
    public sealed class InventoryHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void EquippingTheSpareRifleAndScrappingTheOldOne()
        {
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen(
                "1 MainWindow.OpenInventoryWindow",
                "1 InventoryWindow.EquipmenSlotViewModels[0].OnClick",
                // The slot's list is strongest first: the spare rare rifle, then the equipped common one.
                "1 InventoryWindow.InventoryViewModel.InventoryItemViewModels[0].OnClick",
                "1 InventoryWindow.InventoryItemHintViewModel.EquipInventoryItem",
                "1 InventoryWindow.InventoryViewModel.InventoryItemViewModels[1].OnClick",
                "1 InventoryWindow.InventoryItemHintViewModel.ScrapInventoryItem",
                "1 ScrapInventoryItemWindow.ScrapItem"), null, 300);

            Assert.Contains("tap ScrapInventoryItemWindow.ScrapItem", output.ToString());
            var account = _host.Server.State.Accounts.Values.Single();
            var character = account.Characters.Single();
            // The server holds the rare rifle in the primary weapon slot; the common one is gone, its scrap reward paid.
            var equipped = character.Inventory.Single(i => i.Id.Value == character.Equipped["primary_weapon"]);
            Assert.Equal("Rare", equipped.Rarity.Value);
            // The spare rifle came new; selecting it marked it viewed, and equipping told the server so first.
            Assert.False(equipped.IsNew);
            Assert.Contains("HasNewInventoryItems=True", output.ToString().Substring(output.ToString().IndexOf("open  MainWindow")));
            Assert.DoesNotContain(character.Inventory, i => i.Type.Value == "Rifle" && i.Rarity.Value == "Common");
            Assert.Equal(500 + 10, account.Wallet["Soft"]);

            // The window shows it: the slot holds the rare rifle, the slot's list has only it left, marked equipped.
            Assert.Equal(new[] { "MainWindow", "InventoryWindow", "ScrapInventoryItemWindow" }, screen.Opened.Skip(screen.Opened.Count - 3));
            Assert.Contains("InventoryWindow", screen.Open);
            var window = (InventoryWindow) UnityEngine.Object.FindObjectsOfType<View>().Single(v => v.name.StartsWith("InventoryWindow"))
                .GetComponent<IViewModelProvider>().GetViewModel();
            var slot = window.EquipmenSlotViewModels.Single(s => s.SlotId == "primary_weapon");
            Assert.Equal(equipped.Id.Value, slot.InventoryItemId);
            Assert.Equal("Rare", slot.Rarity);
            var tile = window.InventoryViewModel.InventoryItemViewModels.Single();
            Assert.Equal(equipped.Id.Value, tile.InventoryItemId);
            Assert.True(tile.Equipped);
            Assert.Equal(character.Inventory.Count, window.InventoryCurrentSize);
        }

        [Fact]
        public void TheHintOfAnEmptySlotCloses()
        {
            // The second slot, the secondary weapon, holds nothing for a Stalker; its hint closes as any other's.
            var output = new StringWriter();
            _host.Run(output, HostSession.FirstStartThen(
                "1 MainWindow.OpenInventoryWindow",
                "1 InventoryWindow.EquipmenSlotViewModels[1].OnClick",
                "1 InventoryWindow.InventoryItemHintViewModel.Close"), null, 300);

            Assert.Contains("tap InventoryWindow.InventoryItemHintViewModel.Close", output.ToString());
            var window = HostSession.OpenViewModel<InventoryWindow>();
            Assert.Null(window.SelectedSlotId);
            Assert.DoesNotContain(window.EquipmenSlotViewModels, s => s.Selected);
        }
    }
}
