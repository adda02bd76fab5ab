/*
 * Three alignments: Head 0, Center 1 and Tail 2.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions {
public enum Alignment 
{
	Head, Center, Tail
}

}
