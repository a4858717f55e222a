<?xml version="1.0"?>
<!-- Part of the Xamarin.Forms stand-in: a page's InitializeComponent, which loads its embedded .xaml, and a field for each x:Name. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="http://schemas.microsoft.com/winfx/2009/xaml">
  <xsl:output method="text"/>
  <xsl:param name="name"/>
  <xsl:template match="/*">namespace <xsl:value-of select="substring(@x:Class, 1, string-length(@x:Class) - string-length($name) - 1)"/>
{
    partial class <xsl:value-of select="$name"/>
    {
<xsl:for-each select="//*[@x:Name]">        global::<xsl:choose>
        <xsl:when test="starts-with(namespace-uri(), 'clr-namespace:')"><xsl:value-of select="substring-before(concat(substring-after(namespace-uri(), 'clr-namespace:'), ';'), ';')"/></xsl:when>
        <xsl:otherwise>Xamarin.Forms</xsl:otherwise></xsl:choose>.<xsl:value-of select="concat(local-name(), ' ', @x:Name)"/>;
</xsl:for-each>
        void InitializeComponent() => global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(<xsl:value-of select="$name"/>));
    }
}
</xsl:template>
</xsl:stylesheet>
