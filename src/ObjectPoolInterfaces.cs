/// <summary>
/// 对象池取出与激活：GetFreeObject 取出前调用 ObjectGetFree
/// </summary>
public interface IObjectActiveCom
{
    void ObjectActive();
    void ObjectGetFree();
}

/// <summary>
/// 回收：放回对象池
/// </summary>
public interface IObjectRecycleCom
{
    void Recycle();
}

/// <summary>
/// 所属的对象池
/// </summary>
public interface IObjectParentCom
{
    ObjectPoolManager Parent { get; set; }
}

/// <summary>
/// 对象池管理
/// </summary>
public interface IObjectPoolManager
{
}
