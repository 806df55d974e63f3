// Stand-in for the I2 MiniGames prize wheel: StartRound spins the wheel for spinTime seconds of
// game time and stops on a slot drawn by the slots' weights (probabilities, one per slot), then
// raises onRoundEnd with that slot's index. A round started while one spins is ignored.
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace I2.MiniGames
{
    public class PrizeWheel : MonoBehaviour
    {
        public float[] probabilities = new float[0];
        public float spinTime = 4f;
        public UnityEvent<int> onRoundEnd = new UnityEvent<int>();
        bool spinning;

        public void StartRound()
        {
            if (spinning) return;
            float total = 0;
            foreach (var p in probabilities) total += p;
            if (total <= 0)
            {
                Debug.LogError("PrizeWheel: no slot has a weight");
                return;
            }
            float draw = Random.Range(0f, total);
            int slot = 0;
            while (slot < probabilities.Length - 1 && (draw -= probabilities[slot]) >= 0) slot++;
            StartCoroutine(Spin(slot));
        }

        IEnumerator Spin(int slot)
        {
            spinning = true;
            yield return new WaitForSeconds(spinTime);
            spinning = false;
            onRoundEnd.Invoke(slot);
        }
    }
}
