/*
 * Plays a sweeping light effect with DOTween tweens. Active tints the _sprite renderers and starts
 * the coroutine. The coroutine animates masks and glow sprites in two pairs, indices 0 and 2 first
 * and then 1 and 3, so each array needs at least four entries. After two passes, every mask and
 * glow is snapped back to a hidden starting pose.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FbEffectLine : MonoBehaviour
{
    public SpriteRenderer[] _sprite;
    public SpriteMask[] _mask;
    public SpriteRenderer[] _glowing;

    void Awake()
    {

    }

    public void Active(Color color)
    {
        // Only the _sprite renderers are tinted, not the masks or the glows.
        foreach (var mask in _sprite)
        {
            mask.color = color;
        }

        StartCoroutine(coroutine_effect());
    }

    IEnumerator coroutine_effect()
    {
        float time = 0.5f;
        // Each pass waits three times for 0.5 s, so both passes together take about 3 s before the
        // final reset.
        for (int i = 0; i < 2; i++)
        {
            // Masks 0 and 2 grow and slide in while glows 0 and 2 fade in over the same half
            // second.
            _mask[0].transform.DOScale(0.146082f, time);
            _mask[0].transform.DOLocalMoveX(0.0209f, time);
            _mask[2].transform.DOScale(0.146082f, time);
            _mask[2].transform.DOLocalMoveX(0.0209f, time);

            _glowing[0].DOFade(1f, time);
            _glowing[0].transform.DOLocalMoveX(0.62f, time);
            _glowing[2].DOFade(1f, time);
            _glowing[2].transform.DOLocalMoveX(0.62f, time);

            yield return new WaitForSeconds(time);

            // Scaling only X to zero while moving to 0.62 closes the mask toward the right.
            _mask[0].transform.DOScaleX(0f, time);
            _mask[0].transform.DOLocalMoveX(0.62f, time);
            _mask[2].transform.DOScaleX(0f, time);
            _mask[2].transform.DOLocalMoveX(0.62f, time);

            _glowing[0].DOFade(0f, time);
            _glowing[2].DOFade(0f, time);

            // The second pair opens while the first fades, and its glows peak at 0.8 alpha.
            _mask[1].transform.DOScale(0.146082f, time);
            _mask[1].transform.DOLocalMoveX(0.0209f, time);
            _mask[3].transform.DOScale(0.146082f, time);
            _mask[3].transform.DOLocalMoveX(0.0209f, time);

            _glowing[1].DOFade(0.8f, time);
            _glowing[1].transform.DOLocalMoveX(0.62f, time);
            _glowing[3].DOFade(0.8f, time);
            _glowing[3].transform.DOLocalMoveX(0.62f, time);

            yield return new WaitForSeconds(time);

            _mask[1].transform.DOScaleX(0f, time);
            _mask[1].transform.DOLocalMoveX(0.62f, time);
            _mask[3].transform.DOScaleX(0f, time);
            _mask[3].transform.DOLocalMoveX(0.62f, time);

            _glowing[1].DOFade(0f, time);
            _glowing[3].DOFade(0f, time);

            yield return new WaitForSeconds(time);
        }

        // Very short tweens snap every mask and glow to x -0.62, hidden, so the next run starts
        // from the left.
        foreach (var mask in _mask)
        {
            mask.transform.DOScaleX(0f, 0.01f);
            mask.transform.DOLocalMoveX(-0.62f, 0.01f);
        }

        foreach (var glowing in _glowing)
        {
            glowing.DOFade(0f, 0.01f);
            glowing.transform.DOLocalMoveX(-0.62f, 0.01f);
        }

        yield return new WaitForSeconds(0.01f);
    }
}
