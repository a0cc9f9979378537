/*
 * Sets a renderer's sorting order each frame from its world position projected on a chosen axis.
 */
using UnityEngine;

/// <summary>
/// 渲染顺序
/// </summary>
public class Renderer_SortOrderCom : MonoBehaviour
{
    [SerializeField]
    private Renderer rendererCom;
    /// <summary>
    /// 排序轴
    /// </summary>
    [SerializeField]
    private Vector3 sortOrderAxis;
    /// <summary>
    /// 排序偏移
    /// </summary>
    [SerializeField]
    private int sortOrderOffset;
    /// <summary>
    /// 当前位置
    /// </summary>
    private Vector3 curPosition = new Vector3(10000, 10000, 10000);
    private void Awake()
    {
        // The serialized renderer is replaced by this object's own.
        rendererCom = GetComponent<Renderer>();
        Refresh();
    }
    private void Refresh() 
    {
        Vector3 position = transform.position;
        // Unchanged positions skip the update, and the far initial position makes the first call
        // run.
        if (curPosition == position) { return; }
        curPosition = position;
        float factorX = position.x * sortOrderAxis.x;
        float factorY = position.y * sortOrderAxis.y;
        float factorZ = position.z * sortOrderAxis.z;
        // Truncated toward zero: axis (0,-10,0) at y 2.35 gives -23, plus offset 5 is -18.
        int sortOrder = (int)(factorX + factorY + factorZ) + sortOrderOffset;
        rendererCom.sortingOrder = sortOrder;
    }
    private void Update()
    {
        Refresh();
    }
}
