/*
 * Sets the camera background and road look, either at random from the inspector lists or from a
 * scenecolorData row found by id. Row colours are stored as 0–255 channels and divided by 255
 * before use. The road texture is looked up by name in a dictionary that Awake builds from
 * roadTextures, so Awake must run before any method that loads or changes an environment.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class ColorHelper : MonoBehaviour {

    public List<Color> camColor ;
    public List<Color> roadColor;
    public List<Texture2D> roadTextures;
    Dictionary<string, Texture2D> roadTextureDic;
    public Camera m_camera;
    public Material m_roadMat;
    public Material m_boxMat;
    public scenecolorData m_scenecolorData;
    private void Awake()
    {
        roadTextureDic = new Dictionary<string, Texture2D>();
        foreach (Texture2D t in roadTextures)
        {
            // The indexer overwrites, so if two textures share a name, the later one in the list
            // wins.
            roadTextureDic[t.name] = t;
        }
    }

    /// <summary>
    /// 随机的场景
    /// </summary>
    public void RandomColor()
    {
        // Random.Range with int arguments excludes the upper bound, so the index stays inside the
        // list; an empty list throws on the indexer.
        m_camera.backgroundColor = camColor[Random.Range(0, camColor.Count)];
        m_roadMat.color = roadColor[Random.Range(0, roadColor.Count)];
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="scenecolorId"></param>
    public void LoadEnvironment(int scenecolorId)
    {
        // A missing id falls back to RandomColor.
        m_scenecolorData = Table<scenecolorData>.Find(scenecolorId);
        if (m_scenecolorData==null)
        {
            RandomColor();
            Debug.Log("没有该场景方案");
            return;
        }
        // Float division per channel; for example R=255, G=128, B=0 gives (1, about 0.502, 0).
        m_camera.backgroundColor = new Color(m_scenecolorData.R / 255f ,m_scenecolorData.G/ 255f,m_scenecolorData.B/ 255f);
        m_boxMat.color = m_camera.backgroundColor;
        // The row's texture name must match the name of a texture in roadTextures, or the lookup
        // throws KeyNotFoundException.
        m_roadMat.mainTexture = roadTextureDic[m_scenecolorData.texture];
    }
    /// <summary>
    /// 加载环境材质
    /// </summary>
    public void LoadEnvironmentMaterial(Material roadMat, int scenecolorId)
    {
        // Only the material passed in gets the texture, and the camera and box material stay
        // unchanged, though a missing id still randomizes the camera and m_roadMat.
        m_scenecolorData = Table<scenecolorData>.Find(scenecolorId);
        if (m_scenecolorData == null)
        {
            RandomColor();
            Debug.Log("没有该场景方案");
            return;
        }
        roadMat.mainTexture = roadTextureDic[m_scenecolorData.texture];
    }
    /// <summary>
    /// 改变环境
    /// </summary>
    public void ChangeEnvironment(int scenecolorId)
    {
        m_scenecolorData = Table<scenecolorData>.Find(scenecolorId);
        if (m_scenecolorData == null)
        {
            RandomColor();
            Debug.Log("没有该场景方案");
            return;
        }

        // Fades the camera background over one second; m_boxMat copies the colour only when the
        // tween completes, and the road texture is left as it is.
        m_camera.DOColor(new Color(m_scenecolorData.R / 255f, m_scenecolorData.G / 255f, m_scenecolorData.B / 255f), 1f).OnComplete(() =>
       {
           m_boxMat.color = m_camera.backgroundColor;
       });
    }
}
