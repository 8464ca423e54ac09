// Stand-in for the Unity engine's Behaviour: the enabled switch (OnEnable/OnDisable follow it).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if ((object)owner != null) Scene.Refresh(owner);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && owner.activeInHierarchy; } }
	}
}
