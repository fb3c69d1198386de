using UnityEngine;

/// <summary>
/// One entry of PEscapeManager's stack: the object to close and the method sent to it (null or
/// empty: the object is deactivated).
/// </summary>
public class PEscape
{
    public GameObject go;
    public string func;
}
