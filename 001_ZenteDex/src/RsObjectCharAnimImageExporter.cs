/*
 * Unity component marked to run in edit mode as well as play mode.
 */
using ZenteDex;
using UnityEngine;

[ExecuteInEditMode]
public class RsObjectCharAnimImageExporter : MonoBehaviour
{

}
