/*
 * Turns character stats into random yes/no rolls and response delays for the AI. Every roll goes
 * through GetPercentageResult, which treats the stat as a percent chance. GetDefenseResult rolls
 * attack and defense separately and settles the pair in CompareDefenseResult. Each public roll
 * stores its outcome in the shared static tempResult before returning it.
 */
using UnityEngine;

public class AIStatController : MonoBehaviour
{
    private static bool tempResult = false;

    private static float fullPercentage = 100.0f;
    
	private static int halfPercentage = 50;
	
    public static bool GetAttackResultByStat(int _attackStat)
    {
        tempResult = GetPercentageResult(_attackStat);
        return tempResult;
    }

    public static bool GetDefenceResultByStat(int _defenceStat)
    {
        tempResult = GetPercentageResult( _defenceStat);
        return tempResult;
    }

    public static bool GetAccuracyResultByStat(int _accuracyStat)
    {
        tempResult = GetPercentageResult( _accuracyStat);
        return tempResult;
    }

    public static bool GetSmashAttackResult(int _attackStat)
    {
        tempResult = GetPercentageResult( _attackStat);
        return tempResult;
    }

    public static bool GetDefenseResult(int _attackStat, int _defenseStat)
    {
        bool isAttackResult = GetPercentageResult( _attackStat);
        bool isDefenseResult = GetPercentageResult( _defenseStat);
        tempResult = CompareDefenseResult(isAttackResult, isDefenseResult);
        return tempResult;
    }

    public static float GetDelayDurationByAccuracy(int _accuracyStat)
    {
        // A roll at or above the accuracy fraction picks the range 0 to 0.2 seconds, and a roll
        // below it picks 0.2 to 1.0. For accuracy 80, the first range comes up about 20% of the
        // time.
        float tmpPercentage = (_accuracyStat / 100.0f);
        float tmpValue = Random.value;
        float tmpDuration = 0.0f;

		if(tmpValue >= tmpPercentage) // +speed
        {
			tmpDuration = Random.Range(AIData.minResponseTime, AIData.maxNormalResponseTime);
        }
        else // -speed
        {
			tmpDuration = Random.Range(AIData.maxNormalResponseTime, AIData.maxResponseTime);
        }
        return tmpDuration;
    }

    private static bool GetPercentageResult(int _percentage)
    {
        // A stat of 70 gives 0.7, so about 70% of rolls pass. Random.value never exceeds 1, so
        // stats of 100 or more always pass and negative stats never do.
        float tmpPercentage = (_percentage / fullPercentage);
        float tmpValue = Random.value;
        if (tmpValue <= tmpPercentage)
        {
            return true;
        }
        return false;
    }

    private static bool CompareDefenseResult(bool _firstResult, bool _secondResult)
    {
        // Only a won attack against a lost defense fails outright, and only the reverse succeeds
        // outright. Both ties become a 50 percent coin flip.
        if (_firstResult && _secondResult)
        {
            tempResult = GetPercentageResult(halfPercentage);
        }
        else if (_firstResult && !_secondResult)
        {
            tempResult = false;
        }
        else if (!_firstResult && _secondResult)
        {
            tempResult = true;
        }
        else if (!_firstResult && !_secondResult)
        {
            tempResult = GetPercentageResult(halfPercentage);
        }
        return tempResult;
    }
}
