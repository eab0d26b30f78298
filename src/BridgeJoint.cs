using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;

public class BridgeJoint : BridgeConstructionElement
{
    public bool Grounded;

    public TrackBuildType TrackBuildType;
    public static Color gizmoTrackColor = new Color(1f, 0.3f, 0.2f);

    public Material jointMaterial = null;

    //store the sum of masses
    private float _massSum = 0;
    //store the mass of the joint itself
    private float _massSelf = 0;
    //store the mass of the visual indicators of all links connected to a joint
    private float _massFromLinks = 0;

    //stores positions of joint when in normal construction-plane (x-y)
    private Vector2 _planePos = new Vector2(0, 0);


    class _LinkData {

        public BridgeLink link;
        public int jointID;
    };

    private List<_LinkData> _brLinks = new List<_LinkData>();
    protected bool _IsInit = false;

    public static bool pinAllJoints = false;

    [SerializeField]
    private Renderer handleRenderer = null;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx());
        handleRenderer.enabled = true;
        _planePos = GetCurrentPos();

        //stop physics if this is a building UI element
        if (IsBuildingUIElement)
        {
            // Building UI copies must not fall or react to physics.
            EnableRigidbody(false, false);
        }
        //register at controller
         bridgeController.RegisterJoint(this);
        // Read after registering; the total is recomputed at once for links attached before.
        _massSelf = bridgeController.Joint_Mass;
        _ComputeAndSetTotalMass();
        _IsInit = true;
    }

    // collision sound
    void OnCollisionEnter()
    {
        if (bridgeController != null)
        {
            bridgeController.PlayCollisionSound(this, "JointCollision");
        }
    }

    public override float GetMass()
    {
        return _massSum;
    }
    
    public float GetMassFromLinks()
    {
        return _massFromLinks;
    }

    //if sum is 0, mass will be 1
    protected void SetMassFromLinks(float m)
    {
        _massFromLinks = m;
        _ComputeAndSetTotalMass();
    }

    protected void _ComputeAndSetTotalMass()
    {
        float s = _massFromLinks + _massSelf;
        // A non-positive total keeps GetMass at 0 but gives the rigidbody mass 1, since a
        // rigidbody needs a positive mass.
        if (s > 0)
        {
            _massSum = s;
            if (_rigidbody)
                _rigidbody.mass = _massSum;
        }
        else
        {
            _massSum = 0;
            if (_rigidbody)
                _rigidbody.mass = 1;
        }
    }

    //called when attached to ground or mobile-ground
    public void SetGrounded(bool grounded)
    {
        // Skipping unchanged states avoids toggling rigidbodies again.
        if (Grounded == grounded)
            return;

        Grounded = grounded;

        _ChangeGroundedStateDependencies(this, grounded);
        if (_transform.parent)
        {
            // The parent element, if it has one, follows the same grounded state; GetComponent may
            // return null here.
            _ChangeGroundedStateDependencies(_transform.parent.gameObject.GetComponent<BridgeConstructionElement>(), grounded);
        }
    }

    private void _ChangeGroundedStateDependencies(BridgeConstructionElement element, bool grounded)
    {

        // Grounded objects lose physics; the second argument passes whether simulation is running.
        if (element)
            element.EnableRigidbody(grounded == false, bridgeController.isSimulationRunning);
    }

    //attach a link to a joint data-wise;id can be obtained from BridgeLink._GetJointIndex(BridgeJoint joint)
    public void AttachLink(BridgeLink link, int jointID)
    {
        _LinkData ld = new _LinkData();
        ld.link = link;
        ld.jointID = jointID;

        // Newest links go first; callers must not depend on this order.
        _brLinks.Insert(0, ld);

        // Each beam's mass is split evenly between its two joints, so a joint carries half of
        // every attached beam.
        SetMassFromLinks(GetMassFromLinks() + link.Mass * 0.5F);
    }

    public void DetachLink(BridgeLink link)
    {

        // SingleOrDefault throws if the same link was attached twice.
        _LinkData found = _brLinks.SingleOrDefault(x => x.link == link);
        if (found == null)
        {
            Debug.LogWarning("Tried to detach unknown link from joint");
            return;
        }
        _brLinks.Remove(found);

        // Must subtract the same half added in AttachLink; if link.Mass changed meanwhile, the sum
        // drifts.
        SetMassFromLinks(GetMassFromLinks() - link.Mass * 0.5F);

        // A free joint with no beams left removes itself; grounded joints stay as anchors.
        if (_brLinks.Count == 0 && Grounded == false)
            DestroyMyself();
    }

    //is not automatically executed, removes a fully detached bridge
    public void DestroyMyself()
    {
        ObjectPoolController.Destroy(this.gameObject);
        // Unregisters right away instead of waiting for the destroy callback, which pooled objects
        // may not get.
        _OnDestroy();
    }

    //check if the joint has been added to a controller and has called AwakeEx() (which does the registering), as this
    //is executed slightly delayed due to the very design of Unity
    public bool IsValid()
    {
        return (bridgeController != null) && _IsInit;
    }

    public Vector2 GetCurrentPos()
    {
        return BridgeController.CoordPlane(_transform.position);
    }

    public Vector2 GetCurrentRigidbodyPos()
    {
        if (_rigidbody == null)
            return GetCurrentPos();

        return BridgeController.CoordPlane(_rigidbody.position);
    }

    public Vector2 GetOriginalPos()
    {
        return _planePos;
    }

    public void SetOriginalPosition(Vector2 position)
    {
        _planePos = position;
        _transform.position = BridgeController.CoordWorld(position);
    }

    internal override void _OnSelect()
    {
        base._OnSelect();
        for (int iChild = 0; iChild < _transform.childCount; iChild++)
        {
            var child = _transform.GetChild(iChild).gameObject;
            var cElement = child.GetComponent<BridgeConstructionElement>();
            if (cElement)
            {
                cElement._OnSelect();
            }
        }
    }

    internal override void _OnDeselect()
    {
        base._OnDeselect();
        for (int iChild = 0; iChild < _transform.childCount; iChild++)
        {
            var child = _transform.GetChild(iChild).gameObject;
            var cElement = child.GetComponent<BridgeConstructionElement>();
            if (cElement)
            {
                cElement._OnDeselect();
            }
        }
    }

    /// <summary>
    /// Returns the attached links that have not been destroyed. Do not rely on sequences found in brLinks
    /// </summary>
    /// <returns></returns>
    public List<BridgeLink> GetLinks()
    {
        List<BridgeLink> linksCollected = new List<BridgeLink>();
        foreach (_LinkData ld in _brLinks)
        {
            if (ld.link != null)
            {
                linksCollected.Add(ld.link);
            }
        }
        return linksCollected;
    }

    /// <summary>
    /// Set currentPos to originalPos and zeroes out the velocity
    /// </summary>
    public void GoToInitialPosition()
    {
        _transform.localPosition = BridgeController.CoordWorld(GetOriginalPos());
        // Kinematic bodies keep their velocity untouched; only the transform is reset.
        if (_rigidbody && !_rigidbody.isKinematic)
        {
            _rigidbody.velocity = new Vector3(0, 0, 0);
        }
    }

    public Vector2 GetVelocity()
    {
        // Grounded joints report zero, so neighbours damp against a still anchor.
        if (Grounded || _rigidbody == null)
            return new Vector2(0, 0);

        return BridgeController.CoordPlane(_rigidbody.velocity);
    }

    public void SetVelocity(Vector2 v)
    {
        if (Grounded || _rigidbody == null)
            return;
        _rigidbody.velocity = BridgeController.CoordWorld(v);
    }


    /// <summary>
    /// compute and return current force and the joint's new velocity
    /// </summary>
    protected Vector2 _ComputeForce(out Vector2 newVelocity)
    {
        Vector2 force = new Vector2(0, 0);

        // Grounded or globally pinned joints get no force and zero velocity, regardless of links.
        if (Grounded || pinAllJoints)
        {
            newVelocity = Vector2.zero;
            return force;
        }

        Vector2 v = GetVelocity();
        Vector2 vSum = Vector2.zero;
        float cnt = 0;

        //damping factor equals exp(-k * dt)
        float dampingFactor = Mathf.Exp(-bridgeController.ExponentialVelocityDamping * Time.fixedDeltaTime);
        Vector2 vDiff;

        foreach (_LinkData ld in _brLinks)
        {
            BridgeLink link = ld.link;

            if (link == null || link.IsBroken())
                continue;

            Vector2 linkForce = link.GetForce(this);
            //linking beams only take into account when some actual force exists
            if (link.LinkType == BridgeLinkType.Linking && linkForce.sqrMagnitude == 0)
                continue;

            // jointID is this joint's end of the link, so the other end is 1 when it is 0 and 0
            // otherwise.
            BridgeJoint connectedTo = link.GetJoint(ld.jointID == 0 ? 1 : 0);
            Vector2 vOther = connectedTo.GetVelocity();

            //slow this body down by first computing the velocity difference vector of this and the other body
            vDiff = v - vOther;

            //1.) compute the difference between the two velocity vectors
            //2.) compute the projection on the link
            //3.) subtract that projection from the velocity vector, so that a vector remains that acts orthogonal 
            //      to the link's direction
            //4.) do optional velocity damping

            Vector2 vDiffLinkProj = UnityExtensions.Vector2Project(vDiff, link.GetLengthVector());
            Vector2 vOrth = vDiff - vDiffLinkProj;

            // Only the component along the beam is damped; sideways relative motion is kept, so
            // beams can still swing freely while stretching oscillations decay.
            Vector2 vC = vDiffLinkProj * dampingFactor + vOrth;
            Vector2 vNew = vOther + vC;

            // Each link proposes a velocity; the averaged correction is applied once, so many
            // links do not stack their damping.
            vSum += (vNew - v);
            cnt += 1;

            force += linkForce;
        }

        if (_rigidbody)
        {
            float vMax = bridgeController.ConstantDragMaxVelocity;
            Vector3 vCrt = _rigidbody.velocity / 2;
            float vMagnitude = vCrt.magnitude;
            Vector3 vLin;
            if (vMagnitude > vMax)
            {
                vLin = vCrt * (vMax / vMagnitude);
            }
            else
            {
                vLin = vCrt;
            }
            // Drag uses half the rigidbody velocity, clamped to ConstantDragMaxVelocity, then
            // doubles the strength; above the cap drag stops growing. Example: velocity 10, cap 3
            // gives vCrt magnitude 5, clamped to 3, so drag is -3 * mass * strength * 2 along the
            // motion.
            Vector2 forceDrag = BridgeController.CoordPlane(-vLin * _massSum * bridgeController.ConstantDragStrength * 2);
            force += forceDrag;
        }

        // add gravity for joint
        force += bridgeController.GetGravityForBridgeForce() * _massSum;

        if (cnt > 0)
        {
            vSum /= cnt;
        }
        // With no usable links cnt stays 0, vSum stays zero, and the velocity is left unchanged.
        newVelocity = v + vSum;
        return force;
    }

    private void _RemoveVectorDirection(ref Vector2 v, Vector2 dir)
    {
        Vector2 d = dir.normalized;
        float len = Vector2.Dot(d, v);
        if (len > 0)
        {
            v -= len * d;
        }
    }

    void Start()
    {
        _InitConstructionElement();

        // setup material
        if (jointMaterial == null)
        {
            handleRenderer.material = bridgeController.jointMaterial;
        }
        else
        {
            handleRenderer.material = jointMaterial;
        }
    }

    private void _ProjectToConstructionPlane()
    {
        // Flattens the position onto the construction plane by mapping to plane coordinates and
        // back.
        _transform.localPosition = BridgeController.CoordWorld(BridgeController.CoordPlane(_transform.localPosition));
    }

    public void AddForce_world(Vector3 forceWorld)
    {
        if (_rigidbody)
        {
            _rigidbody.AddForce(forceWorld);
        }
    }

    private Vector2 requestVelocityChange = Vector2.zero;
    public void AddImpulse_world(Vector3 impulseWorld)
    {
        if (_rigidbody)
        {
            // Stored as a velocity change, applied once in PhysicsUpdate and then cleared; a
            // second call in the same step replaces the first. Division by zero mass gives
            // infinity if both masses are zero.
            requestVelocityChange = BridgeController.CoordPlane(impulseWorld / _massSum);
        }
    }

    public void AddForce_plane(Vector2 forcePlane)
    {
        if (_rigidbody)
        {
            _rigidbody.AddForce(BridgeController.CoordWorld(forcePlane));
        }
    }

    public void PhysicsUpdate()
    {
        if (_rigidbody && bridgeController != null)
        {
            Vector2 newVel;
            Vector2 force = _ComputeForce(out newVel);
            AddForce_plane(force);

            // velocity applies
            SetVelocity(newVel + requestVelocityChange);

            // reset request
            requestVelocityChange = Vector2.zero;
        }
    }


    private void _OnDestroy()
    {
        if (bridgeController != null)
        {
            bridgeController.UnregisterJoint(this);
        }
        bridgeController = null;
        _IsInit = false;
    }

    protected override void OnDestroyEx()
    {
        _OnDestroy();
    }

    internal int GetCosts()
    {
        // Grounded joints are free to place.
        if (Grounded || bridgeController == null)
            return 0;

        return bridgeController.CostsPerJoint;
    }


    void OnDrawGizmos()
    {
        Vector3 right = transform.right * 3;
        if (Grounded && (TrackBuildType == TrackBuildType.Left))
        {
            Debug.DrawLine(transform.position,
                transform.position + right,
                gizmoTrackColor
                );
        }
        else if (Grounded && (TrackBuildType == TrackBuildType.Right))
        {
            Debug.DrawLine(transform.position - right,
                transform.position,
                gizmoTrackColor
                );
        }
        else if (Grounded && (TrackBuildType == TrackBuildType.Continue))
        {
            Debug.DrawLine(transform.position - right,
                transform.position + right,
                gizmoTrackColor
                );
        }

    }
}
