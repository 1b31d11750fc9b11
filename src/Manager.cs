using UnityEngine;

///動作に関する処理群（オブジェクトがクリック音を持つ）
public class Manager : MonoBehaviour
{
}
