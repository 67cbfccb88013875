/*
 * Builds one data-permission filter for an object's business type from the current user's
 * expressions, then checks objects against it. The constructor reads the type's business object
 * id, joins the user's expressions with OR, doubles backslashes and compiles the result through
 * the base parser. CanRead evaluates that compiled expression on an object and, when the
 * constructing type had an OrgId property, also asks the identity about that organization.
 */
using System;
using OpenExpressApp;
using OpenExpressApp.OpenException;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Module.Library.Security;
namespace OpenExpressApp.Expression
{
    public class DataPermissionExprParser : ObjectExprParser
    {
        private string mergedExpr;
        private bool needCheckOrg = false;
        public DataPermissionExprParser(object owner)
            : base(owner)
        {
            needCheckOrg = (null != owner.GetType().GetProperty("OrgId"));
            Guid businessObjectId = new Guid(owner.GetType().GetSingleAttribute<BusinessObjectAttribute>().Id);
            string[] dataPermissionExprs = (Csla.ApplicationContext.User.Identity as OEAIdentity).GetDataPermissionExpr(businessObjectId);
            if (dataPermissionExprs.Length == 0)
                mergedExpr = string.Empty;
            else if (dataPermissionExprs.Length == 1)
                mergedExpr = dataPermissionExprs[0];
            else
            {
                // With expressions a and b, Join gives "a) OR (b" and the next line wraps it into
                // "(a) OR (b)".
                mergedExpr = string.Join(") OR (", dataPermissionExprs);
                mergedExpr = string.Format("({0})", mergedExpr);
            }
            if (string.Empty != mergedExpr)
            {
                try
                {
                    mergedExpr = mergedExpr.Replace("\\", "\\\\");
                    this.Compile(mergedExpr);
                }
                catch (Exception ex)
                {
                    throw new ExpressionException(string.Format("表达式{0}错误:{1}", mergedExpr, ex.Message));
                }
            }
        }

        public bool CanRead(object owner)
        {
            bool haveOrgPermission = true;
            if (needCheckOrg)
            {
                Guid? orgId = owner.GetPropertyValue<Guid?>("OrgId");
                if (orgId.HasValue)
                    haveOrgPermission = (Csla.ApplicationContext.User.Identity as OEAIdentity).HavePermissionOnOrg(orgId.Value);
            }
            // An empty merged expression grants read access by expression, but the org check still
            // applies.
            return (string.IsNullOrEmpty(mergedExpr) || (bool)this.Evaluate(owner)) && haveOrgPermission;
        }
    }
}
