/*
 * EventArgs subclass that adds no data of its own.
 */
using System;

namespace CalvoRo.Helpers;

public class CustomEventArgs : EventArgs
{
}
