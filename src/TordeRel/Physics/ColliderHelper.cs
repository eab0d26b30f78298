using UnityEngine;
using System;
using TordeRel;

namespace TordeRel.Physics {
	public static class ColliderHelper
	{
		public static bool DoCollidersOverlap( BoxCollider box, SphereCollider sphere )
		{
			// Sphere scale counts as its largest absolute axis, as Unity does for sphere
			// colliders.
			Vector3 sphereCenter = sphere.transform.localToWorldMatrix.MultiplyPoint3x4(sphere.center);

			float radius = sphere.radius * TordeRel.Math.Vector3Helper.GetMaximumAbsoluteComponent(sphere.transform.lossyScale);
			
			// worldToLocal also removes the box's world scale (its parents' included). Multiplying by
			// lossyScale restores world units, so distances compare with radius. With scale (2,1,1),
			// a world x offset of 4 becomes local 2, then 4 again.
			Vector3 localSphereCenter = box.transform.worldToLocalMatrix.MultiplyPoint3x4(sphereCenter);

			localSphereCenter.x *= box.transform.lossyScale.x;
			localSphereCenter.y *= box.transform.lossyScale.y;
			localSphereCenter.z *= box.transform.lossyScale.z;

			Vector3 boxSize = new Vector3( box.size.x * box.transform.lossyScale.x, box.size.y * box.transform.lossyScale.y, box.size.z * box.transform.lossyScale.z );
			
			Vector3 boxCenter = new Vector3( box.center.x * box.transform.lossyScale.x, box.center.y * box.transform.lossyScale.y, box.center.z * box.transform.lossyScale.z ); 
			
			Vector3 boxMin = boxCenter - boxSize*0.5f;
			Vector3 boxMax = boxCenter + boxSize*0.5f;
			
			// This sums the squared distance along each axis where the center lies outside the
			// box. The sum is 0 when the center is inside.
			float distsq = 0.0f;
			for( int i = 0 ; i < 3 ; ++i )
			{
				float val = localSphereCenter[i];
				float d;
				{
					d = val - boxMin[i];
					if( d < 0.0f )
					{
						if(d < -radius)//OPTIMIZATION here and below, no need to iterate if distance is too far along one axis only!
							return false;

						distsq += d * d;
					}
					else
					{
						d = val - boxMax[i];
						if( d > 0.0f )
						{
							if(d > radius)
								return false;

							distsq += d * d;
						}
					}
				}
			}
			
			// Exact touching counts as overlap.
			return distsq <= radius*radius;
		}

		public static bool DoCollidersOverlap( SphereCollider sphere_1, SphereCollider sphere_2 )
		{
			Vector3 center_1 = sphere_1.transform.localToWorldMatrix.MultiplyPoint3x4(sphere_1.center);
			Vector3 center_2 = sphere_2.transform.localToWorldMatrix.MultiplyPoint3x4(sphere_2.center);

			float radius_1 = sphere_1.radius * TordeRel.Math.Vector3Helper.GetMaximumAbsoluteComponent(sphere_1.transform.lossyScale);
			float radius_2 = sphere_2.radius * TordeRel.Math.Vector3Helper.GetMaximumAbsoluteComponent(sphere_2.transform.lossyScale);

			return Vector3.Distance( center_1, center_2 ) <= (radius_1 + radius_2);
		}

		/// <summary>
		/// The argument order doesn't matter for a box and sphere pair. Box-box pairs, other types
		/// and null colliders log an error and return false.
		/// </summary>
		public static bool DoCollidersOverlap( Collider collider_1, Collider collider_2 )
		{
			BoxCollider box1 = collider_1 as BoxCollider;
			BoxCollider box2 = collider_2 as BoxCollider;
			SphereCollider sphere1 = collider_1 as SphereCollider;
			SphereCollider sphere2 = collider_2 as SphereCollider;

			if( box1 && sphere2 )
				return DoCollidersOverlap( box1, sphere2 );
			if( box2 && sphere1 )
				return DoCollidersOverlap( box2, sphere1 );
			if( sphere1 && sphere2 )
				return DoCollidersOverlap( sphere1, sphere2 );

			Debug.LogError( "unsupported collider types" );

			return false;
		}
	};

	public class RaycastCollisionInfo
	{
		public Collider collider;

		public Vector3 impactPoint;
		public Vector3 impactNormal;

		//copy of collider position at the time of the collision
		//we need this info for delta between two impact times!
		public Vector3 positionAtImpactTime;

		public float impactTime;//normalized distance covered by raycast
	};
}
