/*
 * Copies a 2D hinge-joint physics setup from a template hierarchy onto another hierarchy by
 * matching transform names. addJointsContent resolves both ends of each template joint in the
 * destination and adds any missing Rigidbody2D in a first pass. It then adds the joints in a
 * second pass, and copyHingeJointContent re-bases their anchors and angle limits for the
 * destination's current pose. The components it creates are returned in JointedInformation so that
 * Destroy can remove them later. Other helpers copy drag between bodies matched by name and turn
 * off collisions among all colliders under one transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class FuncHingeJoints
{

    public static void copyHingeJointsContent(HingeJoint2D[] fromJoints, HingeJoint2D[] toJoints, bool accretionLimits = false)
    {
        List<HingeJoint2D> find_joints = new List<HingeJoint2D>(toJoints);
        foreach (HingeJoint2D fromJoint in fromJoints)
        {
            // A target joint must match both its own transform name and its connected body's name,
            // compared exactly and case-sensitively; the first match wins, and unmatched source
            // joints are skipped.
            HingeJoint2D toJoint = find_joints.Find(findJoint => findJoint.transform.name.Equals(fromJoint.transform.name) && findJoint.connectedBody.transform.name.Equals(fromJoint.connectedBody.transform.name));
            if (toJoint != null)
                copyHingeJointContent(fromJoint, toJoint, accretionLimits);
        }
    }

    public static JointedInformation addJointsContent(Transform origin, Transform destination, bool accretionLimits = false)
    {
        HingeJoint2D[] fromJoints = origin.GetComponentsInChildren<HingeJoint2D>();
        //find intransform
        Transform[] transforms = destination.GetComponentsInChildren<Transform>();
        Transform[] A = new Transform[fromJoints.Length];
        Transform[] B = new Transform[fromJoints.Length];
        Rigidbody2D[] Brigidbody = new Rigidbody2D[fromJoints.Length];
        List<Rigidbody2D> newBonesRigidbody = new List<Rigidbody2D>();

        // Bodies are resolved for every pair before any joint is added, so each body created here
        // is recorded and given the template's values rather than defaults.
        for (int i = 0; i < fromJoints.Length; i++)
        {
            A[i] = getTransformByName(fromJoints[i].transform.name, transforms);
            B[i] = getTransformByName(fromJoints[i].connectedBody.transform.name, transforms);
            if (A[i] != null && B[i] != null)
            {
                Brigidbody[i] = B[i].gameObject.GetComponent<Rigidbody2D>();
                // A body that already exists is left unchanged and is not recorded; a body shared
                // by several joints is created once, because later lookups find it.
                if (Brigidbody[i] == null)
                {
                    Brigidbody[i] = B[i].gameObject.AddComponent<Rigidbody2D>();
                    newBonesRigidbody.Add(Brigidbody[i]);
                    copyRigidbodyContent(fromJoints[i].connectedBody, Brigidbody[i]);
                }
                Rigidbody2D Arigidbody = A[i].gameObject.GetComponent<Rigidbody2D>();
                if (Arigidbody == null)
                {
                    Arigidbody = A[i].gameObject.AddComponent<Rigidbody2D>();
                    newBonesRigidbody.Add(Arigidbody);
                    copyRigidbodyContent(fromJoints[i].GetComponent<Rigidbody2D>(), Arigidbody);
                }
            }
        }
        List<Joint2D> newBonesJoint = new List<Joint2D>();
        for (int i = 0; i < fromJoints.Length; i++)
        {
            // Pairs where either end had no name match in the destination are skipped here as in
            // the first pass.
            if (A[i] != null && B[i] != null)
            {
                HingeJoint2D newJoint = A[i].gameObject.AddComponent<HingeJoint2D>();
                // connectedBody must be set before copyHingeJointContent, which reads it to
                // compute the anchor and the relative rotation.
                newJoint.connectedBody = Brigidbody[i];
                newBonesJoint.Add(newJoint);
                copyHingeJointContent(fromJoints[i], newJoint, accretionLimits);
            }
        }
        return new JointedInformation()
        {
            joints = newBonesJoint.ToArray(),
            rigidbodies = newBonesRigidbody.ToArray()
        };
    }

    //collider assume iniside the transform
    public static void IgnoreColliderAll(Transform transform)
    {
        Collider2D[] colliders = transform.GetComponentsInChildren<Collider2D>();


        for (int x = 0; x < colliders.Length; x++)
        {
            // Starting y at x + 1 visits each unordered pair once; three colliders give the calls
            // (0,1), (0,2) and (1,2).
            for (int y = x + 1; y < colliders.Length; y++)
            {
                Physics2D.IgnoreCollision(colliders[x], colliders[y], true);
            }
        }
    }
    public class JointedInformation
    {
        public Joint2D[] joints;
        public Rigidbody2D[] rigidbodies;
        public JointedInformation()
        {

        }
        /// <summary>
        /// Removes only the components that addJointsContent created, then empties both arrays so a
        /// repeated call destroys nothing more.
        /// </summary>
        public void Destroy()
        {
            foreach (Joint2D joint in joints)
                UnityEngine.Object.Destroy(joint);
            foreach (Rigidbody2D rigidbody in rigidbodies)
                UnityEngine.Object.Destroy(rigidbody);
            joints = new Joint2D[0];
            rigidbodies = new Rigidbody2D[0];
        }
    }
    private static void copyRigidbodyContent(Rigidbody2D origin, Rigidbody2D destination)
    {
        destination.drag = origin.drag;
        destination.mass = origin.mass;
        destination.angularDrag = origin.angularDrag;
        destination.gravityScale = origin.gravityScale;
    }
    public static Transform getTransformByName(string name, Transform[] list)
    {
        // Matching ignores case and returns the first hit in array order, or null when none
        // matches.
        return list.Find(x => x.name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }
    /// <summary>
    /// Array extension that returns the first element the predicate accepts, or default(T) (null
    /// for components) when there is none.
    /// </summary>
    public static T Find<T>(this T[] list, Predicate<T> pre)
    {
        foreach (T value in list)
        {
            if (pre(value))
                return value;
        }
        return default(T);
    }

    public static void copyHingeJointContent(HingeJoint2D fromJoint, HingeJoint2D toJoint, bool accretionLimits = false)
    {
        HingeJoint2D origin = fromJoint;
        HingeJoint2D destination = toJoint;

        destination.enableCollision = origin.enableCollision;
        // With auto-configuration off, the copied connectedAnchor is kept, and the local anchor is
        // derived by mapping that point to world space and back into this body's space, so both
        // anchors coincide in the current pose.
        destination.autoConfigureConnectedAnchor = false;
        destination.connectedAnchor = origin.connectedAnchor;
        destination.anchor = (Vector2)destination.transform.InverseTransformPoint(destination.connectedBody.transform.TransformPoint(destination.connectedAnchor));

        destination.motor = origin.motor;
        destination.useMotor = origin.useMotor;

        // This is the relative z rotation of the connected body in the template; the difference
        // from the destination's relative rotation is how far the destination pose is turned.
        float originrotationcenter = origin.connectedBody.transform.rotation.eulerAngles.z - origin.transform.rotation.eulerAngles.z;
        float destinationrotationcenter = destination.connectedBody.transform.rotation.eulerAngles.z - destination.transform.rotation.eulerAngles.z;
        float rotationlocal = destinationrotationcenter - originrotationcenter;
        // Wraps into (-180, 180): with a template difference of 10 and a destination difference of
        // 350, 340 becomes -20, so limits of -45..45 shift to -25..65.
        rotationlocal %= 360;
        if (rotationlocal >= 180)
            rotationlocal -= 360;
        if (rotationlocal <= -180)
            rotationlocal += 360;
        JointAngleLimits2D newlimits = origin.limits;
        newlimits.min += -rotationlocal;
        newlimits.max += -rotationlocal;
        // Widens the range so that it always contains 0; for example, 10..60 becomes 0..60.
        if (accretionLimits)
        {
            if (newlimits.min > 0)
                newlimits.min = 0;
            if (newlimits.max < 0)
                newlimits.max = 0;
        }
        // A negative x scale mirrors the joint, so the limits are negated and swapped, keeping min
        // ≤ max: -25..65 becomes -65..25.
        if (toJoint.transform.lossyScale.x < 0)
        {
            float oldMin = newlimits.min;
            newlimits.min = -newlimits.max;
            newlimits.max = -oldMin;
        }
        destination.limits = newlimits;
        destination.useLimits = origin.useLimits;
    }
    public static void copyRigidbodysDrag(Rigidbody2D[] fromRigidbody, Rigidbody2D[] toRigidbody, bool scalebyMass = false)
    {
        List<Rigidbody2D> find_rigidbodies = new List<Rigidbody2D>(toRigidbody);
        foreach (Rigidbody2D fromBody in fromRigidbody)
        {
            // The match is exact on the transform name, and the first match wins.
            Rigidbody2D toBody = find_rigidbodies.Find(x => x.transform.name.Equals(fromBody.transform.name));
            if (toBody != null)
                copyRigidbodyDrag(fromBody, toBody, scalebyMass);
        }
    }

    public static void copyRigidbodyDrag(Rigidbody2D fromRigidbody, Rigidbody2D toRigidbody, bool scalebyMass = false)
    {
        float physicsMass = 1;
        if (scalebyMass)
        {
            // The drag is scaled by the mass ratio; a source of mass 2 with drag 1 and a target of
            // mass 4 give a target drag of 2.
            physicsMass = toRigidbody.mass / fromRigidbody.mass;
        }
        toRigidbody.drag = fromRigidbody.drag * physicsMass;
        toRigidbody.angularDrag = fromRigidbody.angularDrag * physicsMass;
    }
    public static T CopyComponent<T>(this T copyTo, T copyFrom) where T : Component
    {
        // GetFields returns only public fields of copyFrom's runtime type, so properties are not
        // copied.
        foreach (var property in
           copyFrom.GetType().GetFields())
        {
            property.SetValue(copyTo, property.GetValue(copyFrom));
        }
        return copyTo;
    }
}
