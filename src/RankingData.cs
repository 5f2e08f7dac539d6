/*
 * Holds the ranking list; Sort orders it by Score, highest first, by negating the comparison.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingData {
    public List<UserData> ranks;

    public void Sort() {
        ranks.Sort((p1, p2) => {
            return -p1.Score.CompareTo(p2.Score);
        });
    }

}
