/*
 * Names Unity's three update callbacks, Update, LateUpdate and FixedUpdate, as enum values 0 to 2.
 */
using UnityEngine;

namespace FIMSpace.Basics
{
    public enum EFUpdateClock { Update, LateUpdate, FixedUpdate }
}
