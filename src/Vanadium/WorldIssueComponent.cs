/*
 * Attaches a settable integer viewer ID to a scene object.
 */
using UnityEngine;

namespace Vanadium
{
    [ExecuteInEditMode]
    public class WorldIssueComponent : MonoBehaviour
    {
        public int WorldViewerID { get; set; }
    }
}
