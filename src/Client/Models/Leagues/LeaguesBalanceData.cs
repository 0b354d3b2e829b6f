/*
 * Holds the league list and finds leagues next to a given one by ScoresBarrier. The leagues do not
 * need to be sorted, because each lookup scans the whole list. Both neighbour lookups first find
 * the current league by id, so that id must be present or a null league gets dereferenced.
 */
using System.Collections.Generic;
using Zenject;

namespace Aftermath.Client.Models.Leagues
{
    public sealed class LeaguesBalanceData
    {
        public class Factory : Factory<LeaguesBalanceData> { }

        public List<League> LeaguesData = new List<League>();

        /// <summary>
        /// Keeps the smallest barrier above the current one. With barriers 0, 100, 250 and 500 and
        /// a current barrier of 100, it returns 250; from 500 it returns null. Among equal
        /// candidates, the first one listed stays.
        /// </summary>
        public League GetNextLeague(string currentId)
        {
            var currentLeague = GetCurrentLeague(currentId);
            League nextLeague = null;
            foreach (var league in LeaguesData)
            {
                if (league.ScoresBarrier > currentLeague.ScoresBarrier)
                {
                    if (nextLeague == null)
                    {
                        nextLeague = league;
                    }
                    else
                    {
                        if (league.ScoresBarrier < nextLeague.ScoresBarrier)
                            nextLeague = league;
                    }
                }
            }

            return nextLeague;
        }

        public League GetPreviousLeague(string currentId)
        {
            var currentLeague = GetCurrentLeague(currentId);
            League previousLeague = null;
            foreach (var league in LeaguesData)
            {
                if (league.ScoresBarrier < currentLeague.ScoresBarrier)
                {
                    if (previousLeague == null)
                    {
                        previousLeague = league;
                    }
                    else
                    {
                        // This test keeps the league with the larger barrier, so the nearest one
                        // below the current league ends up selected.
                        if (previousLeague.ScoresBarrier < league.ScoresBarrier)
                            previousLeague = league;
                    }
                }
            }

            return previousLeague;
        }

        /// <summary>
        /// Find returns null when no league has the id.
        /// </summary>
        public League GetCurrentLeague(string id)
        {
            return LeaguesData.Find(x => x.Id == id);
        }

        public class League
        {
            public class Factory : Factory<League> { }

            public string Id;
            public int ScoresBarrier;
        }
    }
}
