/*
 * Declares an empty sealed MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace PrideTra.Helpers
{
    public sealed class MonthSelector : MonoBehaviour
    {
    }

}
