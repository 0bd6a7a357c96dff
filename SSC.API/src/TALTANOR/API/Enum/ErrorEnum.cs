/*
 * Defines four error kinds, valued zero to three in declaration order.
 */
using System;
using System.Web;

namespace TALTANOR.API.Enum
{
    public enum ErrorEnum
    {
        System_Error,
        No_Login,
        Parameter_Error,
        Validate_Error
    }
}
