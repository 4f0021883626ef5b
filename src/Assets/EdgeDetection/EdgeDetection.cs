using UnityEngine;

/// <summary>
/// Runs the "CSMain" compute kernel every frame over renderTexture and shows the result on this
/// object's Renderer.
/// </summary>
public class EdgeDetection : MonoBehaviour
{
    public Camera targetCamera; // Reference to your camera
    public RenderTexture renderTexture; // Reference to your render texture, should be drawn from your camera.
    public ComputeShader edgeDetectionShader; // Reference to your compute shader
    private RenderTexture processedTexture;

    [Range(1.0f, 10.0f)]
    public float kernelSize = 1.0f;

    [Range(0.01f, 1.0f)]
    public float edgeThreshold = 0.2f;

    [Range(1.0f, 5.0f)]
    public float edgeIntensity = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        // The output matches the input size with no depth buffer. The size is fixed here, so later
        // resizes of renderTexture are not followed.
        processedTexture = new RenderTexture(renderTexture.width, renderTexture.height, 0);
        processedTexture.enableRandomWrite = true;  // Necessary for GPU compute shaders.
        processedTexture.Create();

        // Optional: Setup material to show processed texture
        Material material = new Material(Shader.Find("Unlit/Texture"));  // Or any other shader that takes texture as an input.
        GetComponent<Renderer>().material = material;
        material.mainTexture = processedTexture;
    }

    // Update is called once per frame
    void Update()
    {
        int kernelHandle = edgeDetectionShader.FindKernel("CSMain"); // Kernel name in compute shader
        edgeDetectionShader.SetTexture(kernelHandle, "_InputTexture", renderTexture);
        edgeDetectionShader.SetTexture(kernelHandle, "_OutputTexture", processedTexture);

        // Send the Kernel size and thresholds
        edgeDetectionShader.SetFloat("_KernelSize", kernelSize);
        edgeDetectionShader.SetFloat("_EdgeThreshold", edgeThreshold);
        edgeDetectionShader.SetFloat("_EdgeIntensity", edgeIntensity);

        // Rounds up so the border pixels are covered. A 1921x1080 texture gives 241x135 groups,
        // with the last column of groups only partly used.
        int threadGroupsX = Mathf.CeilToInt(renderTexture.width / 8.0f); // Account for 8x8 thread groups in shader
        int threadGroupsY = Mathf.CeilToInt(renderTexture.height / 8.0f);

        edgeDetectionShader.Dispatch(kernelHandle, threadGroupsX, threadGroupsY, 1);
    }
}
