// Stand-in for the Unity engine: a UI transform; anchors and pivot sit at the centre, so anchoredPosition is the local x, y.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 offsetMin
		{
			get { return anchoredPosition - m_SizeDelta / 2; }
			set { SetOffsets(value, offsetMax); }
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + m_SizeDelta / 2; }
			set { SetOffsets(offsetMin, value); }
		}

		void SetOffsets(Vector2 min, Vector2 max)
		{
			m_SizeDelta = max - min;
			anchoredPosition = (min + max) / 2;
		}

		public Rect rect { get { return new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y); } }
	}
}
