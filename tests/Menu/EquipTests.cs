/*
 * Creates a character and gets a dropped item through the account service directly, then equips
 * that item through the inventory scene's action and checks the scene's InventoryModel. The slot
 * comes from the item's type: a Vest goes to "vest", a Helmet to "helmet", and any other type to
 * "primary_weapon".
 */
using System;
using System.Linq;
using Aftermath.Client.Di;
using Aftermath.Client.Di.Installers.Meta;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Xunit;
using Zenject;

namespace Tests.Menu
{
    /// <summary>
    /// Equipping as InventoryInstaller binds it: EquipInventoryItemSignal runs
    /// EquipInventoryItemCommand (new items marked viewed first), the stand-in server equips the
    /// item and the inventory model's equipment holds it.
    /// </summary>
    [Collection("Engine")]
    public sealed class EquipTests : IDisposable
    {
        private readonly MenuServer _server = new MenuServer();

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void AnEquippedDropEndsUpInTheInventoryModelsEquipment()
        {
            var project = _server.SignedInProject();
            var account = project.Resolve<IAccountService>();
            SessionModel session = null;
            account.CreateCharacter("Stalker", created => session = created, null);
            Assert.True(MenuServer.Pump(() => session != null), "no character");
            DropResult drop = null;
            // Opens a Common loot box to get an item for this character; only the first dropped
            // item is used.
            account.OpenLootBox(session.Character.Id.Value, "Common", (opened, dropped) => drop = dropped, null);
            Assert.True(MenuServer.Pump(() => drop != null), "no loot box opened");
            var item = drop.Items[0];
            var slotId = item.Type.Value == "Vest" ? "vest" : item.Type.Value == "Helmet" ? "helmet" : "primary_weapon";

            var scene = MenuServer.InventoryScene(project);
            var model = scene.Resolve<InventoryModel>();
            // The model is given the character before the dispatch, since the assertions read the
            // equipment through model.Character.
            model.Character = session.Character;
            var equipped = 0;
            scene.Resolve<IInventoryItemEquippedEvent>().AddListener(() => equipped++);

            scene.Resolve<IEquipInventoryItemAction>().Dispatch(new EquipInventoryItemParameters
            {
                CharacterId = session.Character.Id.Value, SlotId = slotId, ItemId = item.Id.Value,
            });

            // The equipped signal goes out just before the model takes the server's answer, in the same call.
            Assert.True(MenuServer.Pump(() => equipped > 0), "the item was not equipped");
            // Single throws if no slot, or more than one, has this id, so this also checks that
            // the slot exists exactly once.
            Assert.Equal(item.Id.Value, model.Character.Equipment.Slots.Single(s => s.Id.Value == slotId).Equipped.Id.Value);
            // The equipped item is still expected to be listed in the inventory.
            Assert.Contains(model.Inventory.Items, i => i.Id.Value == item.Id.Value);
        }
    }
}
