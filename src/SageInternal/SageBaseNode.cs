// The SAGE library's nodes and their slots: a node sits in a graph and holds slots, a slot holds
// the ports that link it to other slots.
using System.Collections.Generic;

namespace SageInternal
{
	public abstract class SageBaseNode : ISageNode
	{
		internal SageBaseGraph Graph;

		public List<SageBaseNodeSlot> Slots { get; } = new List<SageBaseNodeSlot>();

		public string Guid { get; set; } = System.Guid.NewGuid().ToString();

		public SageNodeConfig Config { get; private set; } = new SageNodeConfig();

		public abstract SageNodeType NodeType { get; }

		public virtual void Init()
		{
		}

		public virtual void Update(float deltaTime)
		{
			foreach (var slot in Slots)
			{
				slot.UpdateSlot(deltaTime);
			}
		}

		public virtual void ReadFromConfig(SageNodeConfig config)
		{
			Config = config;
			Guid = Config.Strings.Get("Guid", Guid);
		}

		public virtual SageNodeConfig WriteToConfig()
		{
			Config.Strings.Set("Guid", Guid);
			return Config;
		}
	}

	public abstract class SageBaseNodeSlot
	{
		public SageBaseNode Parent { get; internal set; }

		public List<SageNodePort> Inputs { get; } = new List<SageNodePort>();

		public List<SageNodePort> Outputs { get; } = new List<SageNodePort>();

		public SageNodeSlotConfig Config { get; private set; } = new SageNodeSlotConfig();

		public abstract SageNodeSlotType NodeSlotType { get; }

		public virtual void Init()
		{
		}

		public virtual void PostInit()
		{
		}

		public virtual void EnsureAllPortsCreated()
		{
		}

		public virtual void OnInputValueChanged(ISageNodePort source, int portIndex, object value)
		{
		}

		public virtual void ReadFromConfig(SageNodeSlotConfig config)
		{
			Config = config;
		}

		public virtual SageNodeSlotConfig WriteToConfig()
		{
			return Config;
		}

		// Each frame while the slot's graph runs.
		internal virtual void UpdateSlot(float deltaTime)
		{
		}

		internal virtual void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
		}

		// Whether the slot still plays, which keeps its graph counted as busy.
		internal virtual bool IsActive
		{
			get { return false; }
		}
	}
}
