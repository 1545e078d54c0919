/*
 * Captures the HingeJoint2D settings of every child, writes them as one JsonUtility object per
 * line, and applies them back to children with the same name, ignoring case. MaxValue and any
 * infinity are stored as positive infinity, and infinities become MaxValue again before being
 * written to a joint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class JointUtility {

    // to json for jsonutility format
    public static string toJson(GameObject gameObject) {
        return toJson(getAllJoint(UniGOFunc.getAllChildren(gameObject)));
    }

    public static void fromJson(GameObject gameObject, string json) {
        applyJoints(gameObject, fromJson(json));
    }

    public static StickmanJoint[] fromJson(string json) {
        List<StickmanJoint> parameters = new List<StickmanJoint>();
        // Each non-blank line must be a complete JSON object; blank lines, including the trailing
        // one from toJson, are skipped.
        string[] splittedStr = json.Split(new char[] { '\n' });
        foreach (var line in splittedStr) {
            if (line.Trim().Length == 0) continue;
            var parameter = JsonUtility.FromJson(line, typeof(StickmanJoint)) as StickmanJoint;
            if (parameter != null)
                parameters.Add(parameter);
        }
        return parameters.ToArray();
    }

    public static void applyJoints(GameObject gameObject, StickmanJoint[] joints) {
        var childs = UniGOFunc.getAllChildren(gameObject);
        foreach (var child in childs) {
            var joint = child.GetComponent<HingeJoint2D>();
            if (joint == null)
                continue;
            // Children with no matching record keep their settings; when several records share a
            // name, the first one wins.
            var cJoint = getJointByName(child.name, joints);
            if (cJoint == null) continue;
            cJoint.applyToJoint(joint);
        }
    }

    private static StickmanJoint getJointByName(string name, StickmanJoint[] joints) {
        foreach (var joint in joints) {
            if (joint.name.ToLower().Equals(name.ToLower())) {
                return joint;
            }
        }
        return null;
    }

    public static StickmanJoint[] getAllJoint(GameObject[] list, string childImage = null) {
        List<StickmanJoint> jointParameters = new List<StickmanJoint>();
        foreach (GameObject gameObject in list) {
            var joint = gameObject.GetComponent<HingeJoint2D>();
            if (joint == null)
                continue;
            jointParameters.Add(new StickmanJoint(joint, childImage));
        }
        return jointParameters.ToArray();
    }

    private static string toJson(StickmanJoint[] jointParameters) {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < jointParameters.Length; i++) {
            // Each record ends with a newline, which is the separator fromJson splits on.
            builder.Append(JsonUtility.ToJson(jointParameters[i]) + "\n");
        }
        return builder.ToString();
    }

    public class StickmanJoint {
        public string name;
        public bool useMotor;
        public bool useLimit;
        public float motorSpeed;
        public float maxMotorTorque;
        public float limitMin;
        public float limitMax;
        public float breakForce;
        public float breakTorque;

        public StickmanJoint(string name, bool useMotor, float motorSpeed, float maxMotorTorque, bool useLimit, float limitMin, float limitMax, float breakForce, float breakTorque) {
            this.name = name;
            this.useMotor = useMotor;
            this.useLimit = useLimit;
            this.motorSpeed = motorSpeed;
            this.maxMotorTorque = maxMotorTorque;
            this.limitMin = limitMin;
            this.limitMax = limitMax;
            this.breakForce = breakForce;
            this.breakTorque = breakTorque;
        }

        /// <summary>
        /// When childImage names an existing child, that child's z rotation is added to both
        /// limits. For example, a local rotation of -10° reads as euler 350 with a negative
        /// quaternion z, so -10 is added.
        /// </summary>
        public StickmanJoint(HingeJoint2D joint, string childImage = null) {
            name = joint.transform.name;
            useMotor = joint.useMotor;
            useLimit = joint.useLimits;
            motorSpeed = inInfinity(joint.motor.motorSpeed);
            maxMotorTorque = inInfinity(joint.motor.maxMotorTorque);
            limitMin = inInfinity(joint.limits.min);
            limitMax = inInfinity(joint.limits.max);
            breakForce = inInfinity(joint.breakForce);
            breakTorque = inInfinity(joint.breakTorque);

            if (childImage != null) {
                var probModel = joint.transform.Find(childImage);
                if (probModel != null) {
                    float modelEuler = getZAngle(probModel.localRotation.z, probModel.localRotation.eulerAngles.z);
                    limitMin += modelEuler;
                    limitMax += modelEuler;
                }
            }
        }

        private float getZAngle(float quaternionZ, float eulerZ) {
            if (quaternionZ >= 0)
                return eulerZ;
            return eulerZ - 360;
        }

        private float inInfinity(float value) {
            if (float.IsInfinity(value) || value == float.MaxValue)
                return float.PositiveInfinity;
            return value;
        }

        private float outInfinity(float value) {
            if (float.IsInfinity(value))
                return float.MaxValue;
            return value;
        }

        /// <summary>
        /// limits and motor are struct properties, so a copy is edited and assigned back; the flags
        /// let callers apply only some groups.
        /// </summary>
        public void applyToJoint(HingeJoint2D joint, bool limit = true, bool motor = true, bool breakforce = true) {
            if (limit) {
                JointAngleLimits2D jointLimits = joint.limits;
                jointLimits.min = outInfinity(limitMin);
                jointLimits.max = outInfinity(limitMax);
                joint.limits = jointLimits;
                joint.useLimits = useLimit;
            }
            if (motor) {
                JointMotor2D jointMotor = joint.motor;
                jointMotor.motorSpeed = outInfinity(motorSpeed);
                jointMotor.maxMotorTorque = outInfinity(maxMotorTorque);
                joint.motor = jointMotor;
                joint.useMotor = useMotor;
            }
            if (breakforce) {
                joint.breakForce = outInfinity(breakForce);
                joint.breakTorque = outInfinity(breakTorque);
            }
        }
    }
}
