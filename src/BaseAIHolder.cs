/*
 * Declares the holder class that stores BaseAIContent records.
 */
using UnityEngine;

public class BaseAIHolder : BaseHolder<BaseAIContent>
{
}
