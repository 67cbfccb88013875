// Stand-in for the sign-in service, which this product's start can't reach here: it signs in
// the current Windows user with no data-permission restrictions.
using System;
using System.Collections.Generic;
using System.Security.Principal;
using OpenExpressApp.Module.Library.Security;

namespace OpenExpressApp.Start
{
    public static class SignIn
    {
        public static void CurrentUser()
        {
            var identity = new OEAIdentity(Environment.UserName, new Dictionary<Guid, string[]>(), new Guid[0]);
            Csla.ApplicationContext.User = new GenericPrincipal(identity, new string[0]);
        }
    }
}
