using UnityEngine;

///メイン画面のヘルプ
public class GameHelp : MonoBehaviour
{
}
