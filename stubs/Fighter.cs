// Stand-in for the fighters' moves, animation and AI, which are not in this code: while fighting,
// a fighter deals its opponent random blows over game time and raises its ki; it reports the
// opponent's knock-out and, a moment later, that the fallen fighter has landed.
using System;
using System.Collections;
using UnityEngine;

public class Fighter : MonoBehaviour
{
    public float hp = 1f;
    public float ki;
    public bool fighting;
    public Fighter opponent;
    public Action<Fighter> onKnockOut;
    public Action<Fighter> onLanded;

    private float nextBlow = 1f;

    private void Update()
    {
        if (!fighting || opponent.hp <= 0f)
        {
            return;
        }
        nextBlow -= Time.deltaTime;
        if (nextBlow > 0f)
        {
            return;
        }
        nextBlow = UnityEngine.Random.Range(0.5f, 1.5f);
        ki = Math.Min(100f, ki + UnityEngine.Random.Range(3f, 10f));
        opponent.hp = Math.Max(0f, opponent.hp - UnityEngine.Random.Range(0.02f, 0.08f));
        if (opponent.hp > 0f)
        {
            return;
        }
        fighting = false;
        opponent.fighting = false;
        onKnockOut(opponent);
        StartCoroutine(Land(opponent));
    }

    private IEnumerator Land(Fighter fallen)
    {
        yield return new WaitForSeconds(1f);
        onLanded(fallen);
    }
}
