/*
 * Plain settable holder for a definition string, two object values, Origin and Target, and a Type.
 */
using Microsoft.Win32;
using System;
using System.Windows;

namespace ConfigCreate;

public class ParameterChange
{
    public string Definition { get; set; }
    public object Origin { get; set; }
    public object Target { get; set; }

    public Type ParameterType { get; set; }

    public ParameterChange() { }
}
