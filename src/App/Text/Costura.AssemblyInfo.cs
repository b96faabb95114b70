using System;

namespace App.Text
{
class AssemblyInfoAttribute : Attribute
{
    public AssemblyInfoAttribute(string str)
    {
    }
}
}
