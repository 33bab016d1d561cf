/// <summary>
/// A UI Graphic that draws nothing: its mesh is always emptied, and material and vertex dirty
/// notifications are ignored, so no rebuild is requested.
/// </summary>
public class AlphaImage : UnityEngine.UI.Graphic {

    protected AlphaImage() {
        useLegacyMeshGeneration = false;
    }

    public override void SetMaterialDirty() {

    }

    public override void SetVerticesDirty() {

    }

    [System.Obsolete("Use OnPopulateMesh instead.", true)]
    protected override void OnFillVBO(System.Collections.Generic.List<UnityEngine.UIVertex> InVbo) {
        InVbo.Clear();
    }

    protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper InVh) {
        // Emptying the helper leaves the rendered mesh with no vertices at all.
        InVh.Clear();
    }

}
