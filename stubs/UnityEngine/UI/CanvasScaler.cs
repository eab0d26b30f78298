// Stand-in for the Unity engine: canvas scaler (holds its settings only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize = 0,
			ScaleWithScreenSize = 1,
			ConstantPhysicalSize = 2
		}

		public enum ScreenMatchMode
		{
			MatchWidthOrHeight = 0,
			Expand = 1,
			Shrink = 2
		}

		[SerializeField]
		protected ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
		[SerializeField]
		protected float m_ReferencePixelsPerUnit = 100.0f;
		[SerializeField]
		protected float m_ScaleFactor = 1.0f;
		[SerializeField]
		protected Vector2 m_ReferenceResolution = new Vector2(800.0f, 600.0f);
		[SerializeField]
		protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		[SerializeField]
		protected float m_MatchWidthOrHeight;

		public ScaleMode uiScaleMode
		{
			get { return m_UiScaleMode; }
			set { m_UiScaleMode = value; }
		}

		public float referencePixelsPerUnit
		{
			get { return m_ReferencePixelsPerUnit; }
			set { m_ReferencePixelsPerUnit = value; }
		}

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value; }
		}

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}

		public ScreenMatchMode screenMatchMode
		{
			get { return m_ScreenMatchMode; }
			set { m_ScreenMatchMode = value; }
		}

		public float matchWidthOrHeight
		{
			get { return m_MatchWidthOrHeight; }
			set { m_MatchWidthOrHeight = value; }
		}
	}
}
