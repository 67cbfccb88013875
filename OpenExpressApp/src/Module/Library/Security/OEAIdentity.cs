/*
 * An IIdentity for a signed-in user that always reports itself authenticated. It holds a map from
 * business-object id to permission expressions and a set of organisation ids, and answers lookups
 * in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace OpenExpressApp.Module.Library.Security
{
    /// <summary>
    /// The signed-in user with the data-permission expressions of each business object and the
    /// organisations the user may see.
    /// </summary>
    public class OEAIdentity : IIdentity
    {
        private readonly IDictionary<Guid, string[]> _dataPermissionExprs;
        private readonly HashSet<Guid> _orgIds;

        public OEAIdentity(string name, IDictionary<Guid, string[]> dataPermissionExprs, IEnumerable<Guid> orgIds)
        {
            Name = name;
            _dataPermissionExprs = dataPermissionExprs;
            // The organisation ids are copied into a HashSet, which drops duplicates and makes
            // Contains fast; the permission map is kept as passed.
            _orgIds = new HashSet<Guid>(orgIds);
        }

        public string Name { get; private set; }

        public string AuthenticationType { get { return "OEA"; } }

        public bool IsAuthenticated { get { return true; } }

        public string[] GetDataPermissionExpr(Guid businessObjectId)
        {
            string[] exprs;
            // An id with no entry gives an empty array, never null.
            return _dataPermissionExprs.TryGetValue(businessObjectId, out exprs) ? exprs : new string[0];
        }

        public bool HavePermissionOnOrg(Guid orgId)
        {
            return _orgIds.Contains(orgId);
        }
    }
}
