// Stand-in for the Unity engine: UI layout components (hold their settings; no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		[SerializeField]
		private bool m_IgnoreLayout;
		[SerializeField]
		private float m_MinWidth = -1.0f;
		[SerializeField]
		private float m_MinHeight = -1.0f;
		[SerializeField]
		private float m_PreferredWidth = -1.0f;
		[SerializeField]
		private float m_PreferredHeight = -1.0f;
		[SerializeField]
		private float m_FlexibleWidth = -1.0f;
		[SerializeField]
		private float m_FlexibleHeight = -1.0f;

		public virtual bool ignoreLayout
		{
			get { return m_IgnoreLayout; }
			set { m_IgnoreLayout = value; }
		}

		public virtual float minWidth
		{
			get { return m_MinWidth; }
			set { m_MinWidth = value; }
		}

		public virtual float minHeight
		{
			get { return m_MinHeight; }
			set { m_MinHeight = value; }
		}

		public virtual float preferredWidth
		{
			get { return m_PreferredWidth; }
			set { m_PreferredWidth = value; }
		}

		public virtual float preferredHeight
		{
			get { return m_PreferredHeight; }
			set { m_PreferredHeight = value; }
		}

		public virtual float flexibleWidth
		{
			get { return m_FlexibleWidth; }
			set { m_FlexibleWidth = value; }
		}

		public virtual float flexibleHeight
		{
			get { return m_FlexibleHeight; }
			set { m_FlexibleHeight = value; }
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField]
		protected RectOffset m_Padding = new RectOffset();
		[SerializeField]
		protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public RectOffset padding
		{
			get { return m_Padding; }
			set { m_Padding = value; }
		}

		public TextAnchor childAlignment
		{
			get { return m_ChildAlignment; }
			set { m_ChildAlignment = value; }
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField]
		protected float m_Spacing;
		[SerializeField]
		protected bool m_ChildForceExpandWidth = true;
		[SerializeField]
		protected bool m_ChildForceExpandHeight = true;

		public float spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}

		public bool childForceExpandWidth
		{
			get { return m_ChildForceExpandWidth; }
			set { m_ChildForceExpandWidth = value; }
		}

		public bool childForceExpandHeight
		{
			get { return m_ChildForceExpandHeight; }
			set { m_ChildForceExpandHeight = value; }
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner
		{
			UpperLeft = 0,
			UpperRight = 1,
			LowerLeft = 2,
			LowerRight = 3
		}

		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2
		}

		[SerializeField]
		protected Corner m_StartCorner = Corner.UpperLeft;
		[SerializeField]
		protected Axis m_StartAxis = Axis.Horizontal;
		[SerializeField]
		protected Vector2 m_CellSize = new Vector2(100.0f, 100.0f);
		[SerializeField]
		protected Vector2 m_Spacing = Vector2.zero;
		[SerializeField]
		protected Constraint m_Constraint = Constraint.Flexible;
		[SerializeField]
		protected int m_ConstraintCount = 2;

		public Corner startCorner
		{
			get { return m_StartCorner; }
			set { m_StartCorner = value; }
		}

		public Axis startAxis
		{
			get { return m_StartAxis; }
			set { m_StartAxis = value; }
		}

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}

		public Vector2 spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}

		public Constraint constraint
		{
			get { return m_Constraint; }
			set { m_Constraint = value; }
		}

		public int constraintCount
		{
			get { return m_ConstraintCount; }
			set { m_ConstraintCount = Mathf.Max(1, value); }
		}
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode
		{
			Unconstrained = 0,
			MinSize = 1,
			PreferredSize = 2
		}

		[SerializeField]
		protected FitMode m_HorizontalFit = FitMode.Unconstrained;
		[SerializeField]
		protected FitMode m_VerticalFit = FitMode.Unconstrained;

		public FitMode horizontalFit
		{
			get { return m_HorizontalFit; }
			set { m_HorizontalFit = value; }
		}

		public FitMode verticalFit
		{
			get { return m_VerticalFit; }
			set { m_VerticalFit = value; }
		}
	}

	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode
		{
			None = 0,
			WidthControlsHeight = 1,
			HeightControlsWidth = 2,
			FitInParent = 3,
			EnvelopeParent = 4
		}

		[SerializeField]
		private AspectMode m_AspectMode = AspectMode.None;
		[SerializeField]
		private float m_AspectRatio = 1.0f;

		public AspectMode aspectMode
		{
			get { return m_AspectMode; }
			set { m_AspectMode = value; }
		}

		public float aspectRatio
		{
			get { return m_AspectRatio; }
			set { m_AspectRatio = value; }
		}
	}

	/// <summary>
	/// Layout is not computed in the stand-in, so rebuilding does nothing.
	/// </summary>
	public class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}

		public static void MarkLayoutForRebuild(RectTransform rect)
		{
		}
	}
}
