/*
 * Declares the ghost format contract: parse text, write text, report match version.
 */
using UnityEngine;
using VELMENIX.Util;

public abstract class GhostBikeSerializerAbstract : MonoBehaviour 
{
    public abstract GhostBike Deserialize(string filedata);
    public abstract string Serialize(GhostBike ghost);
    public abstract float GetMatchVersion();  
}
