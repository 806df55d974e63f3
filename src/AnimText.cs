/*
 * Animates six Text labels one after another in a single DOTween sequence. Each label shows
 * integers from 0 up to 5000, 10000 or 25000, with a leading plus. The check flag lets only the
 * first ButtonAnimText call build the sequence, and later calls do nothing.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using DOTweenExtension;

public class AnimText : MonoBehaviour
{
    public Text textAnim1;
    public Text textAnim2;
    public Text textAnim3;

    public Text textAnim4;
    public Text textAnim5;
    public Text textAnim6;

    private Sequence mySequence;

    private bool check;

    void Start()
    {
        mySequence = DOTween.Sequence();
    }

    public void ButtonAnimText()
    {
        if (!check)
        {
            // Made at the press: the one made in Start has already played out empty by then.
            mySequence = DOTween.Sequence();
            // Append queues each tween after the previous one, so textAnim2 starts only when
            // textAnim1 has finished, and so on down to textAnim6.
            mySequence.Append(textAnim1.DOTextInt(0, 5000, 1, (i) => "+" + i));
            mySequence.Append(textAnim2.DOTextInt(0, 10000, 1, (i) => "+" + i));
            mySequence.Append(textAnim3.DOTextInt(0, 25000, 1, (i) => "+" + i));

            mySequence.Append(textAnim4.DOTextInt(0, 5000, 1, (i) => "+" + i));
            mySequence.Append(textAnim5.DOTextInt(0, 10000, 1, (i) => "+" + i));
            mySequence.Append(textAnim6.DOTextInt(0, 25000, 1, (i) => "+" + i));

            // Nothing in this class resets the flag, so repeated presses never restart the tweens
            // or stack them.
            check = true;
        }

    }
}
