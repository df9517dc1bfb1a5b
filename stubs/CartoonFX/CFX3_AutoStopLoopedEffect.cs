// Stand-in for JMO Cartoon FX CFX3_AutoStopLoopedEffect (third-party asset script): the game only adds it to effects.
using UnityEngine;

public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
}
