using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a ScrollRect so that a child item sits in the middle of the viewport, as far as the
/// content allows.
/// </summary>
public static class ScrollViewFocusFunctions
{
    /// <summary>
    /// Normalized scroll position that centers the focus point (in content space, measured from the
    /// content's lower left corner); axes that cannot scroll keep their position.
    /// </summary>
    public static Vector2 CalculateFocusedScrollPosition(ScrollRect scrollRect, Vector2 focusPoint)
    {
        Vector2 contentSize = scrollRect.content.rect.size;
        Vector2 viewportSize = ((RectTransform)scrollRect.content.parent).rect.size;
        Vector2 contentScale = scrollRect.content.localScale;

        contentSize.Scale(contentScale);
        focusPoint.Scale(contentScale);

        Vector2 scrollPosition = scrollRect.normalizedPosition;
        if (scrollRect.horizontal && contentSize.x > viewportSize.x)
        {
            scrollPosition.x = Mathf.Clamp01((focusPoint.x - viewportSize.x * 0.5f) / (contentSize.x - viewportSize.x));
        }
        if (scrollRect.vertical && contentSize.y > viewportSize.y)
        {
            scrollPosition.y = Mathf.Clamp01((focusPoint.y - viewportSize.y * 0.5f) / (contentSize.y - viewportSize.y));
        }

        return scrollPosition;
    }

    public static Vector2 CalculateFocusedScrollPosition(ScrollRect scrollRect, RectTransform itemRect)
    {
        Vector2 itemCenterPoint = scrollRect.content.InverseTransformPoint(itemRect.TransformPoint(itemRect.rect.center));

        Vector2 contentSizeOffset = scrollRect.content.rect.size;
        contentSizeOffset.Scale(scrollRect.content.pivot);

        return CalculateFocusedScrollPosition(scrollRect, itemCenterPoint + contentSizeOffset);
    }

    /// <summary>
    /// Eases out from the current position to the focused one over movementTime seconds of
    /// unscaled time, so it also runs while the game is paused.
    /// </summary>
    public static IEnumerator FocusOnItemCoroutine(ScrollRect scrollRect, RectTransform itemRect, float movementTime)
    {
        Vector2 initialNormalizedPos = scrollRect.normalizedPosition;
        Vector2 targetNormalizedPos = CalculateFocusedScrollPosition(scrollRect, itemRect);

        float t = 0f;
        while (t < 1f)
        {
            scrollRect.normalizedPosition = Vector2.LerpUnclamped(initialNormalizedPos, targetNormalizedPos, 1f - (1f - t) * (1f - t));
            yield return null;
            t += Time.unscaledDeltaTime / movementTime;
        }

        scrollRect.normalizedPosition = targetNormalizedPos;
    }
}
