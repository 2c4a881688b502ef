using UnityEngine;

/// <summary>
/// People and farm animals; they are hit and blown away as ObjectScript things are.
/// </summary>
public class HumanScript : ObjectScript
{
}
