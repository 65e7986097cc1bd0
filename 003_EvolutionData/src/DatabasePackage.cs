/*
 * Protobuf message holding a query string, a list of parameter strings and a list of byte-array
 * values, filled together by SetPackage.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Evolution.Data
{
    [ProtoContract]
    public class DatabasePackage
    {
        [ProtoMember(1, IsRequired = true)] public String Query = null;            //쿼리
        [ProtoMember(2, IsRequired = true)] public List<String> Parameters = null; //파라미터
        [ProtoMember(3, IsRequired = true)] public List<byte[]> Values = null;     //값들

        /// <summary>
        /// Keeps the caller's list references rather than copying them.
        /// </summary>
        public void SetPackage(String q, List<String> p, List<byte[]> v)
        {
            Query = q;
            Parameters = p;
            Values = v;
        }
    }
}
