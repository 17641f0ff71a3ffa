/*
 * Exception type for expression errors; it only forwards its message to Exception.
 */
using System;
namespace abstractsyntaxtree
{
    public class InvalidExpressionException:Exception
    {
        public InvalidExpressionException(string Message):base(Message)
        {
        }
    }
}
