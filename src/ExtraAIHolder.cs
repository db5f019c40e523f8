/*
 * Declares the holder class that stores ExtraAIContent records.
 */
using UnityEngine;

public class ExtraAIHolder : BaseHolder<ExtraAIContent>
{
}
