/*
 * Applies uniform materials and meshes to the mesh renderers under a root bone, and can also
 * replace every material or adjust depth over the same hierarchy. Each public instance method
 * passes its serialized rootBone to a static twin that takes the root as an argument, so the
 * static forms work on any hierarchy. SetUniform goes through ChangeMaterial. ChangeMaterial
 * fetches the body material from the UniformListManager singleton, then for each renderer adjusts
 * goggle, shoulder and face meshes and fills material slots according to the slot count. Renderers
 * are looked up fresh on every call; nothing is cached between calls.
 */
using UnityEngine;


/// <summary>
/// 体操着設定用スクリプト
/// </summary>
[ExecuteInEditMode]
public class CharaUniform : MonoBehaviour
{
    /// <summary>
    /// Root that the instance methods hand to the static versions; left unassigned,
    /// GetComponentsInChildren is called on null.
    /// </summary>
    [SerializeField]
    private Transform rootBone;

    /// <summary>
    /// 体操着設定
    /// </summary>
    public void SetUniform(int _uniformNo, bool _isGirl = false, bool _noneOutLine = false, bool _libero = false, int _teamNo = 0, bool _loadSkin = true, bool _isEdit = false)
    {
        // Only the first six arguments reach ChangeMaterial.
        ChangeMaterial(rootBone, _uniformNo, _isGirl, _noneOutLine, _libero, _teamNo);
    }
    public static void SetUniform(Transform _rootBone, int _uniformNo, bool _isGirl = false, bool _noneOutLine = false, bool _libero = false, int _teamNo = 0)
    {
        ChangeMaterial(_rootBone, _uniformNo, _isGirl, _noneOutLine, _libero, _teamNo);
    }


    /// <summary>
    /// マテリアルを変更
    /// </summary>
    public void SetMaterial(Material _mat)
    {
        SetMaterial(rootBone, _mat);
    }
    /// <summary>
    /// マテリアルを変更
    /// </summary>
    public static void SetMaterial(Transform _rootBone, Material _mat)
    {
        // Without the true flag only renderers on active objects are found, unlike the lookup in
        // ChangeMaterial.
        MeshRenderer[] renderes = _rootBone.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderes.Length; i++)
        {
            // The materials property returns an array, so slots are overwritten in that array and
            // the array is assigned back to take effect.
            Material[] mats = renderes[i].materials;
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j] = _mat;
            }
            renderes[i].materials = mats;
        }
    }

    //------------------------------------------------//
    // 
    //  体操着設定用：からだ
    // 
    //------------------------------------------------//
    private static void ChangeMaterial(Transform _rootBone, int _uniformNo, bool _isGirl = false, bool _noneOutLine = false, bool _libero = false, int _teamNo = 0)
    {
        Material mat;
        // Libero and regular uniforms come from separate lookups, both keyed by uniform number and
        // gender.
        if (_libero)
        {
            mat = SingletonCustom<UniformListManager>.Instance.GetLiberoMaterial(_uniformNo, _isGirl);
        }
        else
        {
            mat = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, _isGirl);
        }
        // Passing true includes inactive renderers, so goggles hidden by an earlier call are found
        // again and can be shown for a new uniform.
        MeshRenderer[] renderes = _rootBone.GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < renderes.Length; i++)
        {
            var filter = renderes[i].GetComponent<MeshFilter>();

            // The body does not use j and breaks on every path where the mesh name contains
            // Goggle_, so goggle handling runs at most once per renderer; it never runs if
            // CAC.ULM.GetGogglesMesh() is empty.
            for (int j = 0; j < CAC.ULM.GetGogglesMesh().Length; j++)
            {
                //ゴーグルなら
                if (filter.mesh.name.IndexOf("Goggle_") >= 0)
                {
                    //体操着の種類に応じて表示、非表示する
                    filter.gameObject.SetActive(!SingletonCustom<UniformListManager>.Instance.CheckNoneGoggles(_uniformNo));
                    //非表示なら処理を終わる
                    if (!filter.gameObject.activeSelf) break;

                    //体操着によってはゴーグルを変更する
                    if (SingletonCustom<UniformListManager>.Instance.CheckChangeGoggles(_uniformNo, _isGirl))
                    {
                        // The replacement takes a 1/0 gender index plus the outline flag, and the
                        // break skips the default goggle choice below.
                        filter.mesh = SingletonCustom<UniformListManager>.Instance.GetChangeGoggles(_uniformNo, _isGirl ? 1 : 0, _noneOutLine);
                        break;
                    }

                    // Default goggles are element 1 of the CAC.ULM goggle array without outline
                    // and element 0 with it.
                    if (_noneOutLine)
                    {
                        filter.mesh = CAC.ULM.GetGogglesMesh()[1];
                    }
                    else
                    {
                        filter.mesh = CAC.ULM.GetGogglesMesh()[0];
                    }
                    break;
                }
            }

            //肩パット（アウトライン有無対応)
            if (filter.name.StartsWith("S"))
            {
                // Any object whose GameObject name starts with S is treated as a shoulder pad;
                // goggles, by contrast, are matched on the mesh name.
                ChangeShoulderMesh(filter, _uniformNo, _isGirl, _noneOutLine);
            }

            //見分け
            if (renderes[i].materials.Length == 1)
            {
                //体とか・・・
                renderes[i].material = mat;
            }
            else if (renderes[i].materials.Length == 2)
            {
                //顔と髪
                Material[] withMats = renderes[i].materials;

                //髪を設定しない体操着なら
                if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo))
                {
                    // With hair disabled both slots get the uniform material and the boy face mesh
                    // is used even when _isGirl is true.
                    withMats[0] = withMats[1] = mat;
                    if (_noneOutLine)
                    {
                        //アウトラインを除去した場合
                        filter.mesh = CAC.ULM.GetBoyFaceMeshNoneOutLine();
                    }
                    else
                    {
                        filter.mesh = CAC.ULM.GetBoyFaceMesh();
                    }
                }
                else
                {
                    // The hair slot follows the outline variant: without outline, hair goes in
                    // slot 0 and the face in slot 1; with outline, hair goes in slot 1 and the
                    // face in slot 0.
                    var j = _noneOutLine ? 0 : 1;
                    withMats[j] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);
                    if (_isGirl)
                    {
                        // Girls get a dedicated face material, while boys reuse the uniform
                        // material for the face slot.
                        withMats[1 - j] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
                        if (_noneOutLine)
                        {
                            //アウトラインを除去した場合
                            filter.mesh = CAC.ULM.GetGirlFaceMeshNoneOutLine();
                        }
                        else
                        {
                            filter.mesh = CAC.ULM.GetGirlFaceMesh();
                        }
                    }
                    else
                    {
                        withMats[1 - j] = mat;
                        if (_noneOutLine)
                        {
                            //アウトラインを除去した場合
                            filter.mesh = CAC.ULM.GetBoyFaceMeshNoneOutLine();
                        }
                        else
                        {
                            filter.mesh = CAC.ULM.GetBoyFaceMesh();
                        }
                    }
                }

                // Assigning the edited array back is what applies both slot changes to the
                // renderer.
                renderes[i].materials = withMats;
            }
        }
    }


    //肩パッド
    private static void ChangeShoulderMesh(MeshFilter meshFilter, int _uniformNo, bool _isGirl, bool _noneOutLine)
    {
        // Uniform numbers at or above the list count fall back to 0; with 10 uniforms, number 12
        // reads uniform 0's commonModel flag.
        var uniformNo = _uniformNo;

        if(uniformNo >= SingletonCustom<UniformListManager>.Instance.GetNum())
        {
            uniformNo = 0;
        }

        //肩、男女で違う
        Mesh[] shoulderMeshs;
        // A girl gets the girl shoulder meshes unless her uniform is marked commonModel, in which
        // case she shares the boy meshes.
        if (_isGirl && !CAC.ULM.uniforms[uniformNo].commonModel)
        {
            shoulderMeshs = _noneOutLine ? CAC.ULM.girlShoulderMeshNoneOutLine : CAC.ULM.girlShoulderMesh;
        }
        else
        {
            shoulderMeshs = _noneOutLine ? CAC.ULM.boyShoulderMeshNoneOutLine : CAC.ULM.boyShoulderMesh;
        }

        //右肩か左肩か
        if (meshFilter.name.EndsWith("L"))
        {
            // Names ending in L take element 0 and all others take element 1, so each shoulder
            // array needs two entries.
            meshFilter.mesh = shoulderMeshs[0];
        }
        else
        {
            meshFilter.mesh = shoulderMeshs[1];
        }
    }


    /// <summary>
    /// デプスを変更
    /// </summary>
    public void ChangeDepth(int _adjustmentValue)
    {
        ChangeDepth(rootBone, _adjustmentValue);
    }
    public static void ChangeDepth(Transform _rootBone, int _adjustmentValue)
    {
        var renderes = _rootBone.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderes.Length; i++)
        {
            Debug.Log("Change : " + i);
            // Each call adds a new Material_Depth component to every active renderer's object, so
            // repeated calls stack components on the same objects.
            renderes[i].gameObject.AddComponent<Material_Depth>().ChangeDepth(_adjustmentValue);
        }
    }
}
