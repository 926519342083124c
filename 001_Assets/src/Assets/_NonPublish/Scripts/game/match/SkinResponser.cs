/*
 * Sets the main texture of the player's "skin" mesh. changed caches the skin and facial ids and
 * reports true when either differs. equip finds the first renderer named "skin" and assigns the
 * texture that skinTexture loads.
 */
using UnityEngine;

[System.Serializable]
public class SkinResponser : Bodyresponser
{
    Texture2D m_skinTexture;
    PlayerBody3D m_body3D;

    int m_skinId;
    int m_facialId;

    public SkinResponser(PlayerBody3D p_body3D) 
    {
        m_skinId = -1;
        m_facialId = -1;

        m_body3D = p_body3D;
    }

    protected override bool changed(Bodyitem p_item) 
    {
        var changed = false;

        if (m_skinId != m_body3D.player.vo.skinId ||
            m_facialId != m_body3D.player.vo.facialId)
        {
            m_skinId = m_body3D.player.vo.skinId;
            m_facialId = m_body3D.player.vo.facialId;
            changed = true;
        }
        return changed;
    }

    protected override void equip()
    {
        var children = m_body3D.gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (Component child in children)
        {
            if (child.gameObject.name == "skin")
            {
                var meshRenderer = child as SkinnedMeshRenderer;
                meshRenderer.material.mainTexture = skinTexture();
                break;
            }
        }
    }

    Texture2D skinTexture()
    {
        // The path is built from the skin id with a fixed "_0" suffix, e.g. skin id 2 gives
        // "Textures/Player/CustomPlayer2_0". The facial id is not part of the path.
        var tempTexture = m_body3D.root3D.loadResource(
            "Textures/Player/CustomPlayer" + 
            m_body3D.player.vo.skinId+"_"+
            "0"
            ) as Texture2D;

        m_skinTexture = tempTexture;
        return tempTexture;
    }
}
