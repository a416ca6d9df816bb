/*
 * Creates a second camera that mirrors the main camera across the y = 0 plane and renders layer 12
 * into a render texture. That texture is published globally to shaders as _ReflectionTex. Setup
 * must run before Update, which reads both cameras.
 */
using UnityEngine;

public class ReflectionCamera : MonoBehaviour {
	private Camera m_MainCamera;
	private Camera m_ReflCamera;

	/// <param name="RTWidth">倒影RT宽度</param>
	/// <param name="RTHeight">倒影RT高度</param>
	public void Setup(int RTWidth, int RTHeight)
	{
		// 获取主相机
		m_MainCamera = GetComponent<Camera>();

		// 创建一个倒影相机
		GameObject reflCamObject = new GameObject("ReflCamera");
		m_ReflCamera = reflCamObject.AddComponent<Camera>();
		// 将主相机的参数拷贝到倒影相机上
		m_ReflCamera.CopyFrom(m_MainCamera);

		// 创建一个RT
		RenderTexture renderTexture = new RenderTexture(RTWidth, RTHeight, 16);
		renderTexture.name = "TempReflectionRenderTexture";
		m_ReflCamera.targetTexture = renderTexture;
		// 将主相机的渲染结果给到Shader的_ReflectionTex属性上
		Shader.SetGlobalTexture("_ReflectionTex", renderTexture);

		// 设置相机属性
		// 去掉天空盒
		m_ReflCamera.clearFlags = CameraClearFlags.SolidColor;
		m_ReflCamera.backgroundColor = Color.clear;
		// 只渲染反射平面所在的Layer层
		m_ReflCamera.cullingMask = 1 << 12;
	}

	void Update()
	{
		{// 位置镜像
			// For example, a main camera at y = 5 pitched 30 degrees down maps to y = -5 pitched
			// 30 degrees up.
			Vector3 newPos = m_MainCamera.transform.position;
			// y取相反数
			newPos.y *= -1;
			// 将计算出的位置给予倒影相机
			m_ReflCamera.transform.position = newPos;
		}

		{// 角度镜像
			Vector3 newRot = m_MainCamera.transform.eulerAngles;
			// 绕x轴的角度取相反数
			newRot.x *= -1;
			// 将计算出的角度给予倒影相机
			m_ReflCamera.transform.eulerAngles = newRot;
		}
	}

}
