/*
 * Declares a component in the counters namespace that has no members.
 */
using UnityEngine;

namespace GARRILIA.Testing.Counters
{
    public class MemoryCounter : MonoBehaviour
    {
    }
}
