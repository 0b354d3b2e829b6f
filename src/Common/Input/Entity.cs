/*
 * Pairs an Id with a TableSet to read, insert or delete the Input row stored under that Id.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.Input {

	public sealed class Entity {
		public uint Id;
		
		public TableSet TableSet;
		
		public Entity() { }
		
		public Input Input { get { return TableSet.Input[Id]; } }
		public Input AddInput() { return TableSet.Input.Insert(Id); }
		public void DelInput() { TableSet.Input.Delete(Id); }
	}
}
