using UnityEngine;

/// <summary>
/// Screen effect that passes every rendered frame through the hue shader, driven by an angle in
/// degrees.
/// </summary>
public class Hue : MonoBehaviour {

    [SerializeField]
    [Header("Hue")]
    private Shader shader;

    [Range(0f, 360f)]
    [SerializeField]
    private float value;

    private Material material;

    private int propertyVsuId;
    private int propertyVswId;

    void Awake() {
        propertyVsuId = Shader.PropertyToID("_VSU");
        propertyVswId = Shader.PropertyToID("_VSW");
    }

    void Start() {
        // The material is built before the support checks so SetValue can push the initial angle;
        // it is freed in OnDestroy because HideAndDontSave keeps it out of normal cleanup. With no
        // shader there is nothing to build.
        if (shader == null) {
            enabled = false;
            return;
        }
        material = new Material(shader);
        material.hideFlags = HideFlags.HideAndDontSave;
        SetValue(value);

        if (!SystemInfo.supportsImageEffects) {
            enabled = false;
            return;
        }

        if (shader == null || !shader.isSupported) {
            enabled = false;
        }
    }

    void OnDestroy() {
        if (material != null) {
            Destroy(material);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        if (material != null) {
            Graphics.Blit(source, destination, material);
        }
    }
    
    public void SetValue(float value) {
	    // Keeps the angle below 360 for positive input; a negative input stays negative, which
	    // still gives the same cosine and sine.
	    this.value = value % 360f;

	    if (material != null) {
		    // Packs the angle's cosine and sine into 0..1, e.g. 90 degrees gives _VSU 0.5 and _VSW
		    // 1.
		    float a = this.value * Mathf.Deg2Rad;
		    material.SetFloat(propertyVsuId, Mathf.Cos(a) * 0.5f + 0.5f);
		    material.SetFloat(propertyVswId, Mathf.Sin(a) * 0.5f + 0.5f);
	    }
    }
}
