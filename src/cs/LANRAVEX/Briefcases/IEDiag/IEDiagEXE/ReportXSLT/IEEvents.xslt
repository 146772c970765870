<?xml version="1.0" encoding="utf-8"?>
<!-- The events of an IEDiag log -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/">
    <html>
      <body>
        <h1>Events</h1>
        <table border="1">
          <tr><th>Time</th><th>Source</th><th>Type</th><th>ID</th><th>Message</th></tr>
          <xsl:for-each select="IEDiagLog/Events/Event">
            <tr>
              <td><xsl:value-of select="@Time"/></td>
              <td><xsl:value-of select="@Source"/></td>
              <td><xsl:value-of select="@Type"/></td>
              <td><xsl:value-of select="@ID"/></td>
              <td><xsl:value-of select="."/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
