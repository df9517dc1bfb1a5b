// Stand-in for JMO Cartoon FX CFX_AutoDestructShuriken (third-party asset script): the game only adds it to effects.
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
}
