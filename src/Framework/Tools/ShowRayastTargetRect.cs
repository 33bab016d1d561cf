/*
 * Declares an empty MonoBehaviour with no fields or behavior.
 */
namespace Framework.Tools {

    using UnityEngine;

    public class ShowRayastTargetRect : MonoBehaviour {
    }

}
