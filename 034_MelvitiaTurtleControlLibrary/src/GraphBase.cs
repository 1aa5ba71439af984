/*
 * Static holder of string constants for SciChart setup: a license contract written as XML text,
 * and the identifiers for the analog and binar Y axes.
 */
using System.Windows;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Melvitia.Turtle.ControlLibrary
{
    /// <summary>
    /// Trida pro zapouzdreni nastaveni SciChartSurface vyviditelneho grafu
    /// </summary>
    public static class GraphBase
    {
        /// <summary>
        /// As a const, this text is copied into each caller's compiled code.
        /// </summary>
        public const string PUBLIC_DISTRIBUTABLE_LICENCE_KEY = @"<LicenseContract>
        <Customer>Example Company</Customer>
        <OrderId>ORDER-ID-PLACEHOLDER</OrderId>
        <LicenseCount>1</LicenseCount>
        <IsTrialLicense>false</IsTrialLicense>
        <SupportExpires>03/24/2016 00:00:00</SupportExpires>
        <ProductCode>SC-WPF-PRO</ProductCode>
        <KeyCode>LICENSE-KEY-PLACEHOLDER</KeyCode>
        </LicenseContract>";
    
        /// <summary>
        /// In SciChart, a series is drawn against the axis whose Id matches its YAxisId.
        /// </summary>
        public const string DISPLAY_CHANBYCHAN_YAXIS_ID_ANALOG = "analogAxis"; 
        public const string DISPLAY_CHANBYCHAN_YAXIS_ID_BINAR = "binarAxis"; 
    }
}
