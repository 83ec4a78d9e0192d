/*
 * Spins the direct children of the affected object for the length of the event. OnFireEvent caches
 * the children, which runs only when the base class's owner check passes. Each ProcessEvent call
 * then turns every child by rotateSpeed times deltaTime degrees. With axisRotate the children turn
 * about rotationAxis in their own local space. Without it they orbit the world point target around
 * rotationAxis.
 */
using System;
using UnityEngine;
using WellFired;

namespace GALNELOR
{
    [USequencerEvent("GxSequencerEvents/Rotate Object")]
    [USequencerFriendlyName("Rotate Object")]
    public class USRotationEvent : USSequencerEventBase
    {
        /// <summary>
        /// This is a world-space pivot, read only when axisRotate is false.
        /// </summary>
        public Vector3 target;
        /// <summary>
        /// The rate is in degrees per second. Zero disables rotation entirely, and a negative value
        /// turns the other way.
        /// </summary>
        public float rotateSpeed;

        /// <summary>
        /// This stays null until the event fires, and also when the affected object has no
        /// children.
        /// </summary>
        private Transform[] rotateObjects;
        private Quaternion startOrientation = Quaternion.identity;
        public Vector3 rotationAxis = Vector3.up;
        public bool axisRotate = true;

        public override void OnFireEvent()
        {
            rotateObjects = GetAffectedChildren();
        }

        void SetStartOrientation()
        {
            if (rotateObjects != null)
            {
                for (int index = 0; index < rotateObjects.Length; ++index)
                {
                    rotateObjects[index].transform.rotation = startOrientation;
                }
            }
        }

        public override void ProcessEvent(float deltaTime)
        {
            if (rotateObjects == null)
            {
                SetStartOrientation();
            }
            if (rotateObjects != null && rotateSpeed != 0)
            {
                for (int index = 0; index < rotateObjects.Length; ++index)
                {
                    if (!axisRotate)
                    {
                        // At rotateSpeed 90 and deltaTime 0.5, each child orbits target by 45
                        // degrees this frame.
                        rotateObjects[index].transform.RotateAround(target, rotationAxis, rotateSpeed * deltaTime);
                    }
                    else
                    {
                        // Transform.Rotate defaults to local space, so the axis follows each
                        // child's own orientation.
                        rotateObjects[index].transform.Rotate(rotationAxis, rotateSpeed * deltaTime);
                    }
                }
            }
        }
    }
}
