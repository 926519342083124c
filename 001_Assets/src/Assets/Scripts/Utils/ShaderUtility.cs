/*
 * Swaps the shader on the renderers under a game object and can set material properties from a
 * flat parameter list. Each preset looks up a shader by name and passes triples of type tag,
 * property name and value to apply. apply walks the child renderers, leaves hair and jersey
 * shaders in place, and then writes the parameters to every renderer's material.
 */
using UnityEngine;

[System.Serializable]
public class ShaderUtility {
    public ShaderUtility() {
    }

    public static void normal(GameObject p_gameObject) {
        var shader = Shader.Find("QuateBex/VertexLit");
        ShaderUtility.apply(p_gameObject, shader);
    }

    public static void outline(GameObject p_gameObject, Color p_color, float p_width) {
        var shader = Shader.Find("QuateBex/VertexLit Outline");
        // Parameters come in groups of three: type tag, property name, value. These two triples
        // set the outline colour and the outline width.
        ShaderUtility.apply(p_gameObject, shader, new UnityScript.Lang.Array(
            ShaderPropType.COLOR, "_OutlineColor", p_color,
            ShaderPropType.FLOAT, "_Outline", p_width
        ));
    }

    public static void colored(GameObject p_gameObject, Color p_color) {
        var shader = Shader.Find("QuateBex/VertexLit Alpha");
        ShaderUtility.apply(p_gameObject, shader, new UnityScript.Lang.Array(
            ShaderPropType.COLOR, "_Color", p_color
        ));
    }

    public static void apply(GameObject p_gameObject, Shader p_shader, UnityScript.Lang.Array p_params) {
        // GetComponentsInChildren also returns renderers on the object itself, not only on its
        // children.
        var renderers = p_gameObject.GetComponentsInChildren(typeof(Renderer));
        foreach (Renderer renderer in renderers) {
            var currentShader = renderer.material.shader;
            // Renderers whose shader name contains "HairShader" or "JerseyShader" keep their
            // shader, but they still receive the properties below.
            if ((currentShader.name.IndexOf("HairShader") == -1) && (currentShader.name.IndexOf("JerseyShader") == -1)) {
                renderer.material.shader = p_shader;
            }
            ShaderUtility.setMaterialProperties(renderer.material, p_params);
        }
    }

    public static void apply(GameObject p_gameObject, Shader p_shader) {
        // With null params, setMaterialProperties does nothing, so only the shader changes.
        ShaderUtility.apply(p_gameObject, p_shader, null);
    }

    private static void setMaterialProperties(Material p_material, UnityScript.Lang.Array p_params) {
        if ((p_params != null) && (p_params.length > 0)) {
            int index = 0;
            // Reads three entries per step. For example, a six-entry list is read at indices 0 and
            // 3. An unmatched type tag sets nothing but still advances the index by three.
            while (index < p_params.length) {
                var propType = (ShaderPropType)p_params[index];
                switch (propType) {
                    case ShaderPropType.FLOAT:
                        p_material.SetFloat(p_params[index + 1].ToString(), (float)p_params[index + 2]);
                        break;
                    case ShaderPropType.COLOR:
                        p_material.SetColor(p_params[index + 1].ToString(), (Color)p_params[index + 2]);
                        break;
                    case ShaderPropType.VECTOR:
                        p_material.SetVector(p_params[index + 1].ToString(), (Vector4)p_params[index + 2]);
                        break;
                }
                index = index + 3;
            }
        }
    }
}
