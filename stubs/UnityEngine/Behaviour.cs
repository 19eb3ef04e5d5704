// Stand-in for the Unity engine: a component that can be switched off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				if (!value)
					OnDeactivate();
				else if (gameObject.activeInHierarchy)
					OnActivate();
			}
		}

		internal bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}
}
