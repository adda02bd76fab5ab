/*
 * Holds movement state shared with input subclasses. Start fetches the ThirdPersonCharacter into
 * controller and resets rotation offset, sprint and move vector to their defaults.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

namespace FIMSpace.GroundFitter
{

    public abstract class FGroundFitter_InputBase : MonoBehaviour
    {

        public float RotationOffset { get; protected set; }
        public bool Sprint { get; protected set; }
        public Vector3 MoveVector { get; protected set; }

        protected ThirdPersonCharacter controller;

        public virtual void Start()
        {
            // Set up references.
            controller = GetComponent<ThirdPersonCharacter>();
            RotationOffset = 0f;
            Sprint = false;
            MoveVector = Vector3.zero;
        }

    }
}
