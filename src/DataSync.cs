using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
 
[ExecuteInEditMode]
public class DataSync : MonoBehaviour
{
    public string TableId;
    public Sheet[] Sheets;
    public UnityEngine.Object SaveFolder;

    private const string UrlPattern = "https://docs.google.com/spreadsheets/d/{0}/export?format=csv&gid={1}";    
}
