// Stand-in for the game's own assembly (Assembly-CSharp, namespace Nick): not the game, only the parts
// the plugins patch and call.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Nick
{
    public class GameAgentCombat
    {
        public class CombatMessage
        {
            public List<object> hurtlist;
            public float lag;
        }

        /// <summary>
        /// The hitstun that the last message gave this agent.
        /// </summary>
        public float hitstun;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TakeCombatMessage(CombatMessage msg)
        {
            hitstun = msg.lag;
        }
    }

    public class GameAgentStandardInput
    {
        private bool standardInputActive = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetTriggers()
        {
            standardInputActive = false;
        }
    }
}
