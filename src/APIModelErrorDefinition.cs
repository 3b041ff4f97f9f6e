/*
 * Decides whether an error code is known for a model type. Only types registered in
 * errorDefinitionDictionary are considered; for those, ERR_UNKNOWN or that type's own predicate
 * qualifies.
 */
using System;
using System.Collections.Generic;

public static class APIModelErrorDefinition
{
    static Dictionary<System.Type, Predicate<ErrorCode>> errorDefinitionDictionary = new Dictionary<Type, Predicate<ErrorCode>>();

    public static bool IsKnownError(System.Type t , ErrorCode errorCode)
    {
        // An unregistered type returns false even for ERR_UNKNOWN.
        if (!errorDefinitionDictionary.ContainsKey(t))
        {
            return false;
        }

        return CommonErrorDefinition(errorCode) || errorDefinitionDictionary[t](errorCode);
    }

    static bool CommonErrorDefinition(ErrorCode errorCode)
    {
        switch (errorCode) {
            case ErrorCode.ERR_UNKNOWN:
                return true;

        }
        return false;
    }

    public static bool IsHarmlessError(ErrorCode errorCode)
    {
        return false;
    }

}
