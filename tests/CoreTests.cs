/*
 * Checks DataPermissionExprParser against identities signed in with chosen per-object expressions,
 * then Operation's name, id and equality, and the labels on CycleType values. Each permission test
 * signs in first, because the parser's results follow Csla.ApplicationContext.User. Expressions
 * are keyed by object id, and OrgOwner's key is the id in its BusinessObject attribute.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using OpenExpressApp.Command;
using OpenExpressApp.Expression;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Module.Library;
using OpenExpressApp.Module.Library.Security;
using OpenExpressApp.OpenException;
using Xunit;

namespace Tests
{
    public class DataPermissionTests
    {
        static readonly Guid OperationBoId = new Guid("04180FB9-DA6C-4824-89DD-D9E61E4FF564");
        static readonly Guid OrgOwnerBoId = new Guid("5A0E2D6C-7E51-4F7B-9D0E-0C1B2A3D4E5F");
        /// <summary>
        /// The one organisation the test identity may see. It is a fresh value each run, so no
        /// other Guid matches it.
        /// </summary>
        static readonly Guid AllowedOrg = Guid.NewGuid();

        /// <summary>
        /// The attribute's id and label become the Operation's Id and Name, as the last permission
        /// test asserts.
        /// </summary>
        [Command("11111111-2222-3333-4444-555555555555", Label = "保存")]
        public class SaveCommand : CommandBase { }

        [Command("66666666-2222-3333-4444-555555555555", Label = "删除")]
        public class DeleteCommand : CommandBase { }

        [BusinessObject("5A0E2D6C-7E51-4F7B-9D0E-0C1B2A3D4E5F")]
        public class OrgOwner
        {
            public Guid? OrgId { get; set; }
        }

        /// <summary>
        /// Replaces the current user with an identity that has one entry mapping boId to exprs,
        /// which is an empty array when none are given. The identity also holds the single allowed
        /// organisation and no roles.
        /// </summary>
        static void SignIn(Guid boId, params string[] exprs)
        {
            var identity = new OEAIdentity("tester", new Dictionary<Guid, string[]> { { boId, exprs } }, new[] { AllowedOrg });
            Csla.ApplicationContext.User = new GenericPrincipal(identity, new string[0]);
        }

        [Fact]
        public void NoExpressionGrantsRead()
        {
            SignIn(OperationBoId);
            var save = new Operation(new SaveCommand());
            Assert.True(new DataPermissionExprParser(save).CanRead(save));
        }

        [Fact]
        public void OneExpressionOrSeveralOredTogether()
        {
            var save = new Operation(new SaveCommand());
            var delete = new Operation(new DeleteCommand());
            // The expression matches only the save operation's name, so the delete operation is
            // refused.
            SignIn(OperationBoId, "Name == \"保存\"");
            var parser = new DataPermissionExprParser(save);
            Assert.True(parser.CanRead(save));
            Assert.False(parser.CanRead(delete));

            // With two expressions, a record passes if either one matches, so delete becomes
            // readable too.
            SignIn(OperationBoId, "Name == \"保存\"", "Name == \"删除\" and Id != null");
            parser = new DataPermissionExprParser(save);
            Assert.True(parser.CanRead(save));
            Assert.True(parser.CanRead(delete));
        }

        [Fact]
        public void BackslashInAStringIsKept()
        {
            var op = new Operation(new SaveCommand());
            // The C# text becomes the expression Name != "a\b" and "a\b".Length == 3. The length 3
            // (a, backslash, b) holds only if the backslash is kept as a plain character.
            SignIn(OperationBoId, "Name != \"a\\b\" and \"a\\b\".Length == 3");
            Assert.True(new DataPermissionExprParser(op).CanRead(op));
        }

        [Fact]
        public void FaultyExpressionRaisesExpressionExceptionWithItsText()
        {
            var op = new Operation(new SaveCommand());
            SignIn(OperationBoId, "Name ==");
            // The incomplete expression fails while the parser is being built, not on CanRead, and
            // the message quotes its text.
            var ex = Assert.Throws<ExpressionException>(() => new DataPermissionExprParser(op));
            Assert.Contains("Name ==", ex.Message);
        }

        [Fact]
        public void OrganisationIsCheckedOnlyForASetOrgId()
        {
            SignIn(OrgOwnerBoId);
            var parser = new DataPermissionExprParser(new OrgOwner());
            // An OrgId equal to AllowedOrg passes and any other set OrgId fails. A null OrgId is
            // not checked at all and passes.
            Assert.True(parser.CanRead(new OrgOwner { OrgId = AllowedOrg }));
            Assert.False(parser.CanRead(new OrgOwner { OrgId = Guid.NewGuid() }));
            Assert.True(parser.CanRead(new OrgOwner { OrgId = null }));
        }

        [Fact]
        public void OperationIsNamedByItsCommandAndEqualById()
        {
            var save = new Operation(new SaveCommand());
            Assert.Equal("保存", save.Name);
            Assert.Equal("保存", save.ToString());
            Assert.Equal(new Guid("11111111-2222-3333-4444-555555555555"), save.Id);
            // Two Operations over separate SaveCommand instances are equal; the delete operation
            // and a plain string are not.
            Assert.True(save.Equals(new Operation(new SaveCommand())));
            Assert.False(save.Equals(new Operation(new DeleteCommand())));
            Assert.False(save.Equals("保存"));
        }
    
        [Fact]
        public void CycleTypeValuesCarryTheirLabels()
        {
            Assert.Equal("月", OpenExpressApp.ReflectionHelper.GetSingleAttribute<EnumAttr>(typeof(CycleType).GetField("Month")).Label);
            Assert.Equal("小时", OpenExpressApp.ReflectionHelper.GetSingleAttribute<EnumAttr>(typeof(CycleType).GetField("Hour")).Label);
        }
    }
}
