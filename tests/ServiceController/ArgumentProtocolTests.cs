/*
 * Checks that every Controller.ActionEnum value maps to an argument string and back to itself,
 * that Stop maps to "-stop", and that an unknown argument makes ArgStrToAction throw
 * ArgumentException.
 */
using System;
using Melvitia.ServiceControllerWindowed;
using Xunit;

namespace Melvitia.Tests.ServiceController
{
    public class ArgumentProtocolTests
    {
        [Fact]
        public void EveryActionSurvivesTheArgumentRoundTrip()
        {
            foreach (Controller.ActionEnum action in Enum.GetValues(typeof(Controller.ActionEnum)))
            {
                Assert.Equal(action, Controller.ArgStrToAction(Controller.ActionToArgStr(action)));
            }

            Assert.Equal("-stop", Controller.ActionToArgStr(Controller.ActionEnum.Stop));
            Assert.Throws<ArgumentException>(() => Controller.ArgStrToAction("-restart"));
        }
    }
}
