// Stand-in for the Unity engine: rectangles of the UI layout, placed by anchors within the parent rectangle.
using System;

namespace UnityEngine
{
	/// <summary>
	/// The rectangle's size is the parent's size times (anchorMax - anchorMin) plus sizeDelta (a root uses sizeDelta alone).
	/// anchoredPosition is the pivot's offset from the anchor reference point; localPosition follows from it.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		Vector2 anchoredPositionValue = Vector2.zero;
		float z;
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		Vector2 pivotValue = new Vector2(0.5f, 0.5f);

		internal RectTransform()
		{
		}

		/// <summary>The parent's rectangle in its local space (a root has none).</summary>
		Rect ParentRect
		{
			get
			{
				var p = parentRef as RectTransform;
				return ReferenceEquals(p, null) ? new Rect(0f, 0f, 0f, 0f) : p.rect;
			}
		}

		/// <summary>Where the anchors put the pivot when anchoredPosition is zero, in the parent's space.</summary>
		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				Vector2 anchor = new Vector2(
					Mathf.Lerp(anchorMinValue.x, anchorMaxValue.x, pivotValue.x),
					Mathf.Lerp(anchorMinValue.y, anchorMaxValue.y, pivotValue.y));
				return new Vector2(pr.x + pr.width * anchor.x, pr.y + pr.height * anchor.y);
			}
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 p = AnchorReference + anchoredPositionValue;
			return new Vector3(p.x, p.y, z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			anchoredPositionValue = new Vector2(value.x, value.y) - AnchorReference;
			z = value.z;
		}

		public Vector2 anchoredPosition
		{
			get { return anchoredPositionValue; }
			set { anchoredPositionValue = value; }
		}

		public Vector2 sizeDelta
		{
			get { return sizeDeltaValue; }
			set { SetDimensions(value, anchorMinValue, anchorMaxValue); }
		}

		public Vector2 anchorMin
		{
			get { return anchorMinValue; }
			set { SetDimensions(sizeDeltaValue, value, anchorMaxValue); }
		}

		public Vector2 anchorMax
		{
			get { return anchorMaxValue; }
			set { SetDimensions(sizeDeltaValue, anchorMinValue, value); }
		}

		public Vector2 pivot
		{
			get { return pivotValue; }
			set { pivotValue = value; }
		}

		/// <summary>The rectangle in local space, relative to the pivot.</summary>
		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float width = pr.width * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x;
				float height = pr.height * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y;
				return new Rect(-pivotValue.x * width, -pivotValue.y * height, width, height);
			}
		}

		/// <summary>Corners in local space: bottom left, top left, top right, bottom right.</summary>
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
			}
		}

		/// <summary>Sets size and anchors; scripts on the object hear OnRectTransformDimensionsChange when the rectangle changed.</summary>
		void SetDimensions(Vector2 size, Vector2 min, Vector2 max)
		{
			Rect before = rect;
			sizeDeltaValue = size;
			anchorMinValue = min;
			anchorMaxValue = max;
			Rect after = rect;
			if ((before.width != after.width || before.height != after.height) && !ReferenceEquals(gameObjectRef, null))
			{
				Lifecycle.SendMessage(gameObjectRef, "OnRectTransformDimensionsChange", null, false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
