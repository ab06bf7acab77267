using UnityEngine;

/// <summary>
/// 场景出生点, 进入场景时主角放在BirthPosName与GameSceneManager.GetBirthPos()相同的出生点
/// </summary>
public class BirtPosCamcontr : MonoBehaviour
{
    public string BirthPosName = string.Empty;
}
