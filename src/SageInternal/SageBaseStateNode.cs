using UnityEngine;
using SageInternal;

namespace SageInternal
{
	// Internal Sage state base node.
	public abstract class SageBaseStateNode : SageBaseNode
	{
		protected SageBaseStateNode()
		{
		}
		/// <summary>
        /// The name of this state node.
        /// </summary>
        public string Name
        {
            get { return m_szName; }
            set { m_szName = value; }
        }
		/// <summary>
		/// Tag instance attached to this node.
		/// </summary>
		public object Tag
		{
			get { return m_oTag; }
			set { m_oTag = value; }
		}
		/// <summary>
        /// State slot on this node.
        /// </summary>
        public SageBaseStateNodeSlot StateSlot
        {
            get
            {
                // StateSlot only ever looks at slot 0, so subclasses must create their state slot
                // first in Init, or this returns null.
                if ( Slots.Count > 0 && Slots[0] is SageBaseStateNodeSlot )
                {
                    return (Slots[0]) as SageBaseStateNodeSlot;
                }
                return null;
            }
        }
		/// <summary>
		/// Adds nothing yet; the base update still runs.
		/// </summary>
		public override void Update(float deltaTime)
        {
            base.Update( deltaTime );
        }
        public override void ReadFromConfig( SageNodeConfig config )
        {
            base.ReadFromConfig( config );
            // A missing "Name" key keeps the current name, "Default" for a new node.
            Name = Config.Strings.Get( "Name", Name );
        }
        public override SageNodeConfig WriteToConfig()
        {
            // Name is stored before the base writes, so the returned config already holds it.
            Config.Strings.Set( "Name", Name );
            return base.WriteToConfig();
        }
		private object m_oTag = null;
        private string m_szName = "Default";
	}
}
