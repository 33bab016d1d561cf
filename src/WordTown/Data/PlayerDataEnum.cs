/*
 * Declares five player names whose implicit integer values run 0 to 4.
 */
using UnityEngine;

namespace WordTown.Data
{
    public enum PlayerDataEnum
    {
        Id,
        CurrentLevel,
        ExtraRewardId,
        ExtraWordCount,
        ExtraWords
    }
}
